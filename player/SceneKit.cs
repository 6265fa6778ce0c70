// Helpers the scene builders use to make objects in code, as a scene file would hold them.
using System.Linq;
using UnityEngine;

namespace Player
{
    static class SceneKit
    {
        /// <summary>The object at a path ("a/b/c"), inactive ones included, made where missing.</summary>
        public static GameObject Obj(string path)
        {
            string[] parts = path.Split('/');
            GameObject current = Engine.SceneObjects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0])
                ?? new GameObject(parts[0]);
            foreach (string part in parts.Skip(1))
            {
                Transform child = current.transform.Find(part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(current.transform, false);
                }
                current = child.gameObject;
            }
            return current;
        }

        public static GameObject Obj(string path, Vector3 localPosition)
        {
            GameObject go = Obj(path);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>The object's component of that type, added when missing.</summary>
        public static T Get<T>(string path) where T : Component { return Get<T>(Obj(path)); }
        public static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

        public static Material Mat(string name) { return new Material(name); }

        /// <summary>A renderer with a material of its own name.</summary>
        public static Renderer Rend(string path, bool enabled = true)
        {
            GameObject go = Obj(path);
            Renderer r = Get<MeshRenderer>(go);
            if (r.sharedMaterial == null) r.sharedMaterial = Mat(go.name);
            r.enabled = enabled;
            return r;
        }

        /// <summary>A renderer whose material starts transparent, for a fade-in.</summary>
        public static Renderer Image(string path)
        {
            Renderer r = Rend(path);
            r.sharedMaterial.color = new Color(1, 1, 1, 0);
            return r;
        }

        /// <summary>A touchable button: renderer, collider and touch observer.</summary>
        public static ObserverCollider Button(string path, string tag = "Untagged")
        {
            Rend(path);
            GameObject go = Obj(path);
            go.tag = tag;
            Get<BoxCollider>(go);
            return Get<ObserverCollider>(go);
        }

        public static TextMesh Text(string path, string text = "")
        {
            Rend(path);
            TextMesh tm = Get<TextMesh>(path);
            tm.text = text;
            return tm;
        }

        public static AudioSource Sound(string path) { return Get<AudioSource>(path); }

        public static Camera Cam(string path, bool enabled = true, string tag = "Untagged")
        {
            Camera c = Get<Camera>(path);
            c.enabled = enabled;
            c.gameObject.tag = tag;
            return c;
        }

        public static Transform T(string path) { return Obj(path).transform; }

        public static void Hide(string path) { Obj(path).SetActive(false); }
    }
}
