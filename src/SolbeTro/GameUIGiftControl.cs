/*
 * Opens a gift pack popup by id through PopWinManager and, when asked, pauses the game and resumes
 * it from the popup's finish callback.
 */
using System;
using UnityEngine;
namespace SolbeTro
{
    public class GameUIGiftControl : MonoBehaviour
    {
        private static Action kl;
        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
           
        }

        public void Show(int giftId, bool pauseGame=false)
        {
            GiftPackContext data = MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(giftId);

            if (pauseGame)
            {
                GameController.Instance.PauseGame(true);
                // Any earlier finishCallBack on the returned context is replaced.
                data.finishCallBack = () => { GameController.Instance.ResumeGame(); };
            }
        }
    }
}
