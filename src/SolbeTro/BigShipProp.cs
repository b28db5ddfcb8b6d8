using UnityEngine;

namespace SolbeTro
{
    public class BigShipProp : PropsBase
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
