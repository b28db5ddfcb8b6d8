/*
 * Holds three rows of two floats; the constructor fills row i with i*100 and i/10, giving [0,0],
 * [100,0.1] and [200,0.2].
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
namespace SolbeTro
{
    public class FindGemInfo
    {
        public List<List<float>> listPlus = new List<List<float>>();
        public FindGemInfo()
        {
            listPlus.Clear();
            for (int i = 0; i < 3; i++)
            {
                List<float> e = new List<float>();
                e.Add(i * 100);
                e.Add(i / 10f);
                listPlus.Add(e);
            }
        }
    }
}
