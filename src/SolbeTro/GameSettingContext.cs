/*
 * A data-binding context whose MoreGame and Exit commands simply forward to the Android interface
 * connector singleton.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine.UI;

namespace SolbeTro
{
	public class GameSettingContext:Context
	{
		public GameSettingContext ()
		{
			
		}

        public void MoreGame()
        {
            AndroidIFConnecter.Instance.MoreGame();
        }
        public void Exit()
        {
            AndroidIFConnecter.Instance.ExitGame();
        }
	}
}
