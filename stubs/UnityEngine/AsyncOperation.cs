/* Stands in for Unity's AsyncOperation of a scene load (see SceneManager). */
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        /// <summary>
        /// Starts at 0.9 here, while Unity's progress climbs from 0 as the scene loads.
        /// </summary>
        private float progressValue = 0.9f;

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
            allowSceneActivation = true;
        }

        public bool allowSceneActivation { get; set; }

        public float progress
        {
            get { return progressValue; }
        }

        public bool isDone { get; private set; }

        internal void Finish()
        {
            progressValue = 1f;
            isDone = true;
        }
    }
}
