/*
 * Random picks from lists. RandomTs draws distinct elements without replacement. RandomByWeights
 * returns an index chosen with a chance proportional to integer weights parsed from strings.
 */
using System;
using System.Collections.Generic;
using CustomET;

public class RandomUtil
{
    public static List<T> RandomTs<T>(int outCount, List<T> ins)
    {
        // Works on a copy, so the caller's list is left untouched. outCount must not exceed
        // ins.Count, or the index into the emptied copy fails.
        List<T> tmp = new List<T>();
        foreach (var d in ins)
        {
            tmp.Add(d);
        }

        List<T> outs = new List<T>();
        //随机挑出数据
        for (int i = 0; i < outCount; ++i)
        {
            int index = UnityEngine.Random.Range(0, tmp.Count);
            outs.Add(tmp[index]);
            tmp.RemoveAt(index);
        }
        return outs;
    }

    //按权重随机
    public static int RandomByWeights(string[] weights)
    {
        int sum = Sum(weights);
        // The upper bound of Range is exclusive, so the value lies in 1..sum. With weights
        // "1","3": value 1 gives index 0, and values 2 to 4 give index 1, which is 25% against
        // 75%.
        int randomValue = UnityEngine.Random.Range(1, sum + 1);

        int currValue = 0;
        int index = 0;
        for (int i = 0; i < weights.Length; ++i)
        {
            currValue += weights[i].ToInt();
            if (currValue >= randomValue)
            {
                index = i;
                break;
            }
        }
        // Stays 0 if no running total reaches the value. For example, all zero weights give sum 0,
        // Range(1,1) returns 1, nothing matches, and the result is 0.
        return index;
    }
    private static int Sum(string[] d)
    {
        int sum = 0;
        for (int i = 0; i < d.Length; ++i)
        {
            sum += d[i].ToInt();
        }
        return sum;
    }
}
