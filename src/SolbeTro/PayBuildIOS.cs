/*
 * Collects product strings into productInfo, one per call to GetProductIdFromIOS; the singleton
 * comes from MonoSingletonBase and Init does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
/// <summary>
/// 接收iOS返回的商品信息
/// </summary>
public class PayBuildIOS : MonoSingletonBase<PayBuildIOS>
{
    public List<string> productInfo = new List<string>();
    static HashSet<string> productIdArray = new HashSet<string>();
    bool fristInit;
    bool isRetryGetProduct = false;
    private void GetProductIdFromIOS(string s)
    {
        productInfo.Add(s);
    }

    public override void Init()
    {

    }
}
}
