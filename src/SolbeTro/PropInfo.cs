/*
 * Holds shield and magnet stock for a run. Init loads both from ItemUtil, and each change is
 * written back through ItemUtil before its change event is raised.
 */
using UnityEngine;
namespace SolbeTro
{
    public class PropInfo
    {
        public delegate void PropHandle<T>(T curNum);
        public event PropHandle<int> ShieldChangeEvent;
        public event PropHandle<int> MagnetChangeEvent;

        private int _shield;
        private int _magnet;

        public PropInfo Init()
        {
            // Shield uses the literal id 2000 while magnet uses ItemType.Magnet. The Shield setter
            // writes back under the same literal, so reads and writes stay paired.
            _shield = ItemUtil.Get(2000);
            _magnet = ItemUtil.Get(ItemType.Magnet);
            return this;
        }

        public int Shield
        {
            get { return _shield; }
            set { _shield = value;
                ItemUtil.Set(2000, value);
                if (ShieldChangeEvent != null)
                {
                    ShieldChangeEvent(_shield);
                }
            }
        }
        public int Magnet
        {
            get { return _magnet; }
            set { _magnet = value;
                ItemUtil.Set(ItemType.Magnet, value);
                if (MagnetChangeEvent != null)
                {
                    MagnetChangeEvent(_magnet);
                }
            }
        }
    }
}
