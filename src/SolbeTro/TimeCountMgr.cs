/*
 * Calls each registered action once a second, starting one second after Init, in the order they
 * were added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SolbeTro
{
	public class TimeCountMgr : MonoSingletonBase<TimeCountMgr> {
		
		private List<Action> actions = new List<Action>();
		
		void Awake()
		{
			Init();
		}

		// Use this for initialization
		void Start () 
		{
		
		}

		public void AddAction( Action act)
		{
			// Adding the same delegate again is ignored, so it still runs once per tick.
			if ( !actions.Contains( act)){
				actions.Add(act);
			}
		}

		public override void Init ()
		{
			InvokeRepeating("run", 1, 1);
		}

		private void run()
		{
			for( int i  = 0 ; i  < actions.Count ; i ++ )
			{
				actions[i].Invoke();
			}
		}
	}
}
