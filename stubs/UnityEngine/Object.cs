// Stand-in for the Unity engine: objects, the scene that holds them, and their components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        /// <summary>
        /// An object tests false when it is null or destroyed.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        /// <summary>
        /// Puts a clone into the scene with the original's tag and a copy of each of its components.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.components.Clear();
            foreach (Component component in original.components)
            {
                clone.components.Add(component.CloneFor(clone));
            }
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj is null)
            {
                return;
            }
            obj.destroyed = true;
            GameObject.scene.Remove(obj as GameObject);
        }

        /// <summary>
        /// The stand-in's Destroy already removes the object at once.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        /// <summary>
        /// A new object is in the scene, with a Transform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        /// <summary>
        /// Stand-in only: an asset, such as a prefab, that the scene does not hold; the finds see
        /// its clones alone.
        /// </summary>
        public static GameObject Asset(string name)
        {
            GameObject asset = new GameObject(name);
            scene.Remove(asset);
            return asset;
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return scene.Find(obj => obj.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return scene.Find(obj => obj.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.FindAll(obj => obj.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 angles;

        /// <summary>
        /// Each angle is kept between 0 and 360 degrees.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }

        static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            PlayerLoop.printed.Add(message.ToString());
        }
    }
}
