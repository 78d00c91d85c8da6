// The slicer's example: builds what a scene would hold (a camera, a Slicer with its trail, three
// sliceable spheres), draws the pointer across the screen and prints every cut.
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixrito.RightSlice;
using UnityEngine;

namespace Ixrito.Examples.Slice
{
    // The example's own sliceable: prints each cut it receives.
    public class Fruit : MonoBehaviour, ISliceable
    {
        public int Cuts;

        public void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd)
        {
            Cuts++;
            Console.WriteLine("frame {0,2}: {1}.Slice near {2}->{3} far {4}->{5}", Engine.FrameCount, name, nearStart, nearEnd, farStart, farEnd);
        }
    }

    public static class Program
    {
        #region FIELDS
        private const float DEPTH = 0.65f;
        #endregion

        #region METHODS
        public static void Main()
        {
            // MouseInput is honoured only in the Windows editor, so this host plays the editor and
            // feeds the mouse; on any other platform the Slicer reads the same pointer as touch 0.
            Application.platform = RuntimePlatform.WindowsEditor;

            Camera camera = new GameObject("Camera").AddComponent<Camera>();

            GameObject trail = new GameObject("Slicer");
            Slicer slicer = trail.AddComponent<Slicer>();
            LineRenderer line = trail.AddComponent<LineRenderer>();
            slicer.MouseInput = true;
            line.positionCount = slicer.MaxLength / 2;
            SetField(slicer, "_camera", camera);
            SetField(slicer, "_lineRenderer", line);
            slicer.Initialize();
            slicer.OnSliced += (target, start, end) =>
                Console.WriteLine("frame {0,2}: OnSliced {1} far edge {2}->{3}", Engine.FrameCount, ((Fruit)target).name, start, end);

            // Between the near and far slice planes; the stroke runs along screen y = 360.
            List<Fruit> fruits = new List<Fruit>
            {
                AddFruit(camera, "Melon", 400.0f, 360.0f),
                AddFruit(camera, "Apple", 800.0f, 360.0f),
                AddFruit(camera, "Plum", 640.0f, 600.0f)
            };

            for (float x = 160.0f; x <= 1120.0f; x += 80.0f)
            {
                Engine.SetPointer(new Vector3(x, 360.0f, 0.0f));
                Engine.Step();
            }
            Engine.ReleasePointer();
            Engine.Run(slicer.LifeTime * 2.0f);

            foreach (Fruit fruit in fruits)
            {
                if (fruit.Cuts == 0)
                {
                    Console.WriteLine("not cut: " + fruit.name);
                }
            }
        }

        private static Fruit AddFruit(Camera camera, string name, float screenX, float screenY)
        {
            GameObject go = new GameObject(name);
            go.transform.position = camera.ScreenToWorldPoint(new Vector3(screenX, screenY, DEPTH));
            go.AddComponent<SphereCollider>().radius = 0.05f;
            return go.AddComponent<Fruit>();
        }

        // Like a scene file, fills a private [SerializeField].
        private static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
        #endregion
    }
}
