/*
 * Declares an empty data-binding context that adds no members to Context.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    public class ActivityContext : Context
    {

    }
}
