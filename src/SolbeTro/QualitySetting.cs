/*
 * Picks a quality level once from device capabilities: 4 on OpenGL ES 2, 12 when graphics memory
 * exceeds 180 MB, system memory exceeds 1024 MB and there are at least two cores, otherwise 8.
 * QualityLevel stays 0 until Init runs.
 */
using UnityEngine;

namespace SolbeTro
{
public static class QualitySetting
{
    const int maxLevel = 12;
    const int levelCount = 3;

    /// <summary>
    /// 质量等级
    /// </summary>
    public static int QualityLevel;

    public static void Init()
    {
        if (SystemInfo.graphicsDeviceVersion.ToLower().Contains("opengl es 2") || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2)
        {
            QualityLevel = 4; //最低档
        }
        else
        {
            if (SystemInfo.graphicsMemorySize > 180 && SystemInfo.systemMemorySize > 1024 && SystemInfo.processorCount >= 2)
            {
                QualityLevel = maxLevel;
            }
            else
            {
                QualityLevel = 8; //中档，缺省
            }
        }
    }
}
}
