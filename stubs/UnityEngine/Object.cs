// Stand-in for the Unity engine, not the engine: objects, components and behaviours of one scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The object leaves the scene at the end of the frame.
        public static void Destroy(Object obj){
            // Unlike Unity, which can destroy components too, this cast throws for anything but a
            // GameObject.
            Scene.destroyed.Add((GameObject)obj);
        }

        // Copies a GameObject and its components into the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)"){ tag = source.tag, active = source.active };
            // Only the source's own components are copied; unlike Unity's Instantiate, child
            // objects are not cloned.
            foreach(var component in source.components){
                copy.components.Add(component.copyFor(copy));
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name){
            this.name = name;
            transform = new Transform{ gameObject = this };
            Scene.objects.Add(this);
        }

        // Active itself and under active parents.
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name){
            return Scene.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new(){
            var component = new T{ gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>(){
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value){
            active = value;
        }

        public bool CompareTag(string tag){
            return this.tag == tag;
        }

        // Calls the message on each behaviour that has it, as Unity does.
        internal void send(string message, params object[] args){
            foreach(var behaviour in components.OfType<MonoBehaviour>()){
                behaviour.call(message, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>(){
            return gameObject.GetComponent<T>();
        }

        internal Component copyFor(GameObject owner){
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Messages are found by name, private ones too.
        internal void call(string message, params object[] args){
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        // A child follows its parent, mirrored in x while the parent's scale x is negative.
        public Vector3 position {
            // Unlike Unity, the parent's scale never scales the offset; only a negative x mirrors
            // it.
            get => parent == null ? localPosition : parent.position + parent.mirror(localPosition);
            set => localPosition = parent == null ? value : parent.mirror(value - parent.position);
        }

        Vector3 mirror(Vector3 v){
            return localScale.x < 0 ? new Vector3(-v.x, v.y, v.z) : v;
        }

        public void Translate(Vector3 translation){
            position += translation;
        }
    }
}
