/* Stands in for Unity's Component and Behaviour: a part of a GameObject; a Behaviour can be
   enabled and disabled (OnEnable/OnDisable through the player loop). */
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
        }

        public Transform transform
        {
            get { return gameObjectField.transformField; }
        }

        internal override string GetName()
        {
            return gameObjectField != null ? gameObjectField.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (gameObjectField != null)
            {
                gameObjectField.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public string tag
        {
            get { return gameObjectField.tag; }
            set { gameObjectField.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectField.CompareTag(tag);
        }

        /// <summary>
        /// On a blank placeholder GameObject the result can come from Placeholders.Supply instead
        /// of being null, unlike Unity, which gives null for a missing component.
        /// </summary>
        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObjectField.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectField.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObjectField.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectField.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectField.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectField.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value != enabledField)
                {
                    enabledField = value;
                    PlayerLoop.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && !destroyed && gameObjectField != null && gameObjectField.activeInHierarchy; }
        }
    }
}
