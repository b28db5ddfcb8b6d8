/*
 * Chooses one background image at scene start and sets the fog to match. For the second and later
 * choices it also sets the directional light's colour and intensity. The choice is random unless
 * the level data of a common-type fight gives a non-zero background type. ShowSpecailSpaceBG swaps
 * that image for a special background while hiding the scrolling environment.
 */
using UnityEngine;
using System.Collections.Generic;
using CustomET;

namespace SolbeTro
{
    public class BackgroundControllor : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake wins.
        /// </summary>
        public static BackgroundControllor Instance;
        public List<Transform> BGImageList;
        public Transform SpecialSpaceBG;

        private Light runSceneLight;

        /// <summary>
        /// Three fog presets, picked by background index 0, by index 1, and by any other index.
        /// </summary>
        public FogMode DtFogMode = FogMode.ExponentialSquared;
        public Color DaytimeFogColor = new Color(255f / 255f, 245f / 255f, 227f / 255f, 255f / 255f);
        public float DtDensity = 0.003f;

        public FogMode NfFogMode = FogMode.ExponentialSquared;
        public Color NightfallFogColor = new Color(157f / 255f, 239f / 255f, 251f / 255f, 255f / 255f);
        public float NfDensity = 0.013f;

        public FogMode NtFogMode = FogMode.ExponentialSquared;
        public Color NightFogColor = new Color(157f / 255f, 239f / 255f, 251f / 255f, 255f / 255f);
        public float NtDensity = 0.013f;

        /// <summary>
        /// Index into BGImageList of the visible background, kept so ShowSpecailSpaceBG can hide
        /// and restore it.
        /// </summary>
        int showIndex;
        private void Awake()
        {
            Instance = this;
            // Random.Range with int bounds excludes the upper bound, so the result is a valid
            // index whenever the list is not empty.
            showIndex = UnityEngine.Random.Range(0, BGImageList.Count);
            int isOpen;

            // The level's background type is one-based, with 0 meaning random: type 2 gives index
            // 1, the second image, with the nightfall fog and light.
            if (GlobalVarMgr.CurFightType == FightType.common
               && (isOpen = (CsvDataBase<LevelRoadData>.Instance.GetBgType(GlobalVarMgr.CurLevel)).ToInt()) != 0)
            {
                showIndex = isOpen - 1;
            }

            for (int i = 0; i < BGImageList.Count; i++)
            {
                BGImageList[i].gameObject.SetActive(i == showIndex);
            }

            Color fogColor;
            FogMode fogMode;
            float densityTemp;

            // The light is found by object name; if no such object exists, only the fog changes.
            GameObject lightGo = GameObject.Find("DirectionalLight");
            if (lightGo != null)
            {
                runSceneLight = lightGo.GetComponent<Light>();
            }

            if (showIndex == 0)
            {
                fogColor = DaytimeFogColor;
                fogMode = DtFogMode;
                densityTemp = DtDensity;
            }
            else if (showIndex == 1)
            {
                fogColor = NightfallFogColor;
                fogMode = NfFogMode;
                densityTemp = NfDensity;
                if (runSceneLight != null)
                {
                    runSceneLight.color = new Color(255f / 255f, 242f / 255f, 191f / 255f);
                    runSceneLight.intensity = 1.0f;
                }
            }
            else
            {
                fogColor = NightFogColor;
                fogMode = NtFogMode;
                densityTemp = NtDensity;
                if (runSceneLight != null)
                {
                    runSceneLight.color = new Color(166f / 255f, 198f / 255f, 235f / 255f);
                    runSceneLight.intensity = 0.75f;
                }
            }

            RenderSettings.fogColor = fogColor;
            RenderSettings.fogMode = fogMode;
            RenderSettings.fogDensity = densityTemp;
        }

        /// <summary>
        /// true hides the scrolling environment and the chosen background and shows SpecialSpaceBG;
        /// false reverses all three.
        /// </summary>
        public void ShowSpecailSpaceBG(bool show)
        {
            EnvironmentControllor.Instance.Show(!show);
            SpecialSpaceBG.gameObject.SetActive(show);

            if (show)
            {
                BGImageList[showIndex].gameObject.SetActive(false);
            }
            else
            {
                BGImageList[showIndex].gameObject.SetActive(true);
            }
        }

        public void StopMove()
        {
        }
        public void StartMove()
        {
        }
    }
}
