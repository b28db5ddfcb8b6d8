/* Stands in for Unity's UnityEngine.Rendering.GraphicsDeviceType (the graphics API of the device). */
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES2 = 8,
        OpenGLES3 = 11
    }
}
