/*
 * UI names numbered from 1, with Serializable applied to the enum.
 */
using System;

namespace SolbeTro
{
    [Serializable]
    public enum UIName
    {
        MainUI = 1,
        RoleUI = 2,
    }
}
