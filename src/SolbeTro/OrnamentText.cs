/*
 * Item that holds an EasyFontTextMesh reference; its Init only runs the base setup.
 */
using UnityEngine;

namespace SolbeTro
{
	public class OrnamentText : ItemBase 
	{
        public EasyFontTextMesh MainText;

        public override void Init()
        {
            base.Init();
        }
    }
}
