/*
 * Lays out a skill name one character per child EasyFontTextMesh, hides unused slots and shifts
 * the block vertically by text length. It also sets the skill icon texture.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolbeTro
{ 
    public class PegtopSkillNameCtrl : MonoBehaviour
    {
        List<EasyFontTextMesh> wordList;
        int maxWordCount = 5;

        void Awake()
        {
            if (wordList != null) return;

            wordList = new List<EasyFontTextMesh>();
            wordList.Clear();

            // Only direct children that have the component are used, in hierarchy order.
            for (int i = 0; i < transform.childCount; i++)
            {
                EasyFontTextMesh word = transform.GetChild(i).GetComponent<EasyFontTextMesh>();
                if (word != null)
                {
                    wordList.Add(word);
                }
            }
        }

        public void SetText(string text)
        {
            if (string.IsNullOrEmpty(text)) return;

            // Characters beyond the number of slots are dropped.
            for (int i = 0; i < text.Length; i++)
            {
                if (i < wordList.Count)
                {
                    wordList[i].gameObject.SetActive(true);
                    wordList[i].Text = text[i].ToString();
                }
            }

            for (int j = text.Length; j < wordList.Count; j++)
            {
                wordList[j].gameObject.SetActive(false);
            }

            // For 3 characters, y = (5 − 3) × −0.5 = −1.0. Text of 5 or more characters sits at 0.
            if (maxWordCount < text.Length)
            {
                transform.localPosition = Vector3.zero;
            }
            else
            {
                transform.localPosition = new Vector3(0, (maxWordCount - text.Length) * -0.5f);
            }
        }

        [SerializeField]
        private Renderer skillIconRen;
        public void SetIcon(Texture tex)
        {
            if (skillIconRen != null)
            {
                // Renderer.material gives this renderer its own material instance before the
                // texture is set.
                skillIconRen.material.SetTexture("_MainTex", tex);
            }
        }

    }

}
