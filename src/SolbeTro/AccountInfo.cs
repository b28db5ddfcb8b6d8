/*
 * Holds one run's score, coin and two score counters. Setting CurScore or CurCoin raises a change
 * event. CurCoin also copies the total into the mission counters, which relies on GameInfo.Init
 * creating MissionCheck before this object.
 */
using UnityEngine;
namespace SolbeTro
{
    public class AccountInfo
    {
        private int _curScore;
        public delegate void AccountHandle<T>(T count);
        /// <summary>
        /// Score handlers get the int as a float, so 120 arrives as 120f.
        /// </summary>
        public event AccountHandle<float> ScoreChangeEvnet;
        public event AccountHandle<int> CoinChangeEvnet;

        private int _curCoin;
        private int _pickUpScore;
        private int _killMonsScore;

        public AccountInfo Init()
        {
            return this;
        }
        public int PickupScore
        {
            get { return _pickUpScore; }
            set { _pickUpScore = value; }
        }
        public int KillMonsScore
        {
            get { return _killMonsScore; }
            set { _killMonsScore = value; }
        }
        public int CurScore
        {
            get { return _curScore; }
            set
            {
                _curScore = value; 


                if (ScoreChangeEvnet != null)
                {
                    ScoreChangeEvnet(_curScore);
                }
            }
        }

        public int CurCoin
        {
            get { return _curCoin; }
            set
            {
                _curCoin = value;
                // This assigns rather than adds, which keeps the mission coin count equal to the
                // coin total. It runs before CoinChangeEvnet, so coin handlers already see it.
                GameInfo.Instance.MissionCheck.CollectCoinCounts = value;

                if (CoinChangeEvnet != null)
                {
                    CoinChangeEvnet(_curCoin);
                }
            }
        }
    }
}
