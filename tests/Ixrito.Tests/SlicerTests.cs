/*
 * Tests the Slicer by moving a simulated pointer along one screen row, one frame per point. It
 * then checks the cuts each target recorded, the OnSliced events and the trail's LineRenderer
 * positions. Build must run first: it sets the private camera and line renderer by reflection,
 * calls Initialize and subscribes to OnSliced. AddTarget, NearPoint and Trail all read what Build
 * set up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixrito.RightSlice;
using UnityEngine;
using Xunit;

namespace Ixrito.Tests
{
	/// <summary>
	/// The Slicer as a caller joins it: a camera at the origin looking along +z, the Slicer
	/// with its LineRenderer, and sliceable spheres between the near and far slice planes.
	/// </summary>
	public class SlicerTests : EngineTest
	{
		#region SET-UP
		/// <summary>
		/// DEPTH is the screen-space z at which targets are placed, and ROW is the screen y that
		/// every stroke follows.
		/// </summary>
		private const float DEPTH = 0.65f;
		private const float ROW = 360.0f;

		private sealed class Target : MonoBehaviour, ISliceable
		{
			/// <summary>
			/// Each cut records the frame it came in, so tests can check one cut per frame and cuts
			/// after a given frame.
			/// </summary>
			public readonly List<(int Frame, Vector3 NearStart, Vector3 NearEnd, Vector3 FarStart, Vector3 FarEnd)> Cuts =
				new List<(int, Vector3, Vector3, Vector3, Vector3)>();

			public void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd)
			{
				Cuts.Add((Engine.FrameCount, nearStart, nearEnd, farStart, farEnd));
			}

			public bool CutSince(int frame)
			{
				return Cuts.Any(c => c.Frame >= frame);
			}
		}

		/// <summary>
		/// OnSliced calls are logged with their frame so they can be compared with the targets' own
		/// Cuts.
		/// </summary>
		private readonly List<(int Frame, ISliceable Target, Vector3 Start, Vector3 End)> _events =
			new List<(int, ISliceable, Vector3, Vector3)>();
		private Camera _camera;
		private Slicer _slicer;
		private LineRenderer _line;

		private void Build(float lifeTime = 0.1f)
		{
			// MouseInput is honoured only in the Windows editor; elsewhere the pointer would be touch 0.
			Application.platform = RuntimePlatform.WindowsEditor;
			_camera = new GameObject("Camera").AddComponent<Camera>();
			GameObject go = new GameObject("Slicer");
			_slicer = go.AddComponent<Slicer>();
			_line = go.AddComponent<LineRenderer>();
			_slicer.MouseInput = true;
			_slicer.LifeTime = lifeTime;
			// The LineRenderer gets MaxLength / 2 positions, the trail length
			// Trail_IsCappedAtHalfMaxLength expects.
			_line.positionCount = _slicer.MaxLength / 2;
			foreach ((string field, object value) in new (string, object)[] { ("_camera", _camera), ("_lineRenderer", _line) })
			{
				typeof(Slicer).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_slicer, value);
			}
			_slicer.Initialize();
			// Subscribing after Initialize records every OnSliced call raised while the tests run.
			_slicer.OnSliced += (target, start, end) => _events.Add((Engine.FrameCount, target, start, end));
		}

		private Target AddTarget(float screenX, float screenY, float radius = 0.05f)
		{
			GameObject go = new GameObject("Target");
			go.transform.position = _camera.ScreenToWorldPoint(new Vector3(screenX, screenY, DEPTH));
			go.AddComponent<SphereCollider>().radius = radius;
			return go.AddComponent<Target>();
		}

		// One frame per point, along the row, from and to the given screen x.
		private static void Stroke(float fromX, float toX, float step)
		{
			// Both ends are included: 160 to 1120 in steps of 40 gives 25 points, one frame each.
			for (float x = fromX; x <= toX; x += step)
			{
				Engine.SetPointer(new Vector3(x, ROW, 0.0f));
				Engine.Step();
			}
		}

		private Vector3 NearPoint(float screenX)
		{
			// The screen x on ROW, projected onto the near slice plane, where the trail points are
			// expected to lie.
			return _camera.ScreenToWorldPoint(new Vector3(screenX, ROW, _slicer.NearSliceZ));
		}

		private Vector3[] Trail()
		{
			return Enumerable.Range(0, _line.positionCount).Select(_line.GetPosition).ToArray();
		}

		private static void Near(Vector3 expected, Vector3 actual)
		{
			// Vectors count as equal within a distance of 1e-4.
			Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
		}
		#endregion

		#region CUTTING
		[Fact]
		public void StrokeAcrossObject_CutsItOncePerFrame_NearEdgeBeforeFar_AndRaisesOnSliced()
		{
			Build();
			// Wide enough to lie under several segments and several edges of each at once.
			Target target = AddTarget(640.0f, ROW, 0.1f);

			Stroke(160.0f, 1120.0f, 40.0f);

			Assert.NotEmpty(target.Cuts);
			// The wide target lies under several segments at once, yet each frame may hold only
			// one Slice call for it.
			Assert.All(target.Cuts.GroupBy(c => c.Frame), frame => Assert.Single(frame));
			Assert.All(target.Cuts, c =>
			{
				Assert.Equal(_slicer.NearSliceZ, c.NearStart.z, 4);
				Assert.Equal(_slicer.NearSliceZ, c.NearEnd.z, 4);
				Assert.Equal(_slicer.FarSliceZ, c.FarStart.z, 4);
				Assert.Equal(_slicer.FarSliceZ, c.FarEnd.z, 4);
			});
			// Each OnSliced event carries the far-plane start and end of the matching cut, in the
			// same order.
			Assert.Equal(target.Cuts.Select(c => (c.Frame, (ISliceable)target, c.FarStart, c.FarEnd)), _events);
		}

		[Fact]
		public void ObjectAwayFromStroke_IsNotCut()
		{
			Build();
			Target onPath = AddTarget(640.0f, ROW);
			Target away = AddTarget(640.0f, ROW + 240.0f);

			Stroke(160.0f, 1120.0f, 40.0f);

			Assert.NotEmpty(onPath.Cuts);
			Assert.Empty(away.Cuts);
			Assert.All(_events, e => Assert.NotSame(away, e.Target));
		}

		[Fact]
		public void ReleasedPointer_StartsNewTrail_NotJoinedToTheOld()
		{
			Build();
			Target between = AddTarget(640.0f, ROW);
			Stroke(160.0f, 480.0f, 40.0f);
			Engine.ReleasePointer();
			Engine.Step();

			Engine.SetPointer(new Vector3(800.0f, ROW, 0.0f));
			Engine.Step();

			// After the release, the first point of the new stroke fills every trail position, so
			// no segment joins it to the old end at 480. The target at 640, between the two
			// strokes, is never cut.
			Assert.All(Trail(), p => Near(NearPoint(800.0f), p));
			Engine.SetPointer(new Vector3(880.0f, ROW, 0.0f));
			Engine.Step();
			Near(NearPoint(880.0f), Trail()[0]);
			Assert.All(Trail().Skip(1), p => Near(NearPoint(800.0f), p));
			Assert.Empty(between.Cuts);
		}
		#endregion

		#region TRAIL RULES
		[Fact]
		public void Trail_IsCappedAtHalfMaxLength()
		{
			Build(10.0f);
			Target atStart = AddTarget(200.0f, ROW);

			Stroke(160.0f, 1120.0f, 40.0f);

			Vector3[] trail = Trail();
			// With a 10 s lifetime nothing expires, and the trail holds the newest point first:
			// trail[i] sits at 1120 − 40·i. The target at 200 was cut during the stroke but not in
			// the last frame.
			Assert.Equal(_slicer.MaxLength / 2, trail.Length);
			for (int i = 0; i < trail.Length; i++)
			{
				Near(NearPoint(1120.0f - 40.0f * i), trail[i]);
			}
			Assert.NotEmpty(atStart.Cuts);
			Assert.False(atStart.CutSince(Engine.FrameCount));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Points_ExpireAfterLifeTime(bool release)
		{
			Build();
			Target target = AddTarget(640.0f, ROW);
			Stroke(160.0f, 720.0f, 40.0f);
			if (release)
			{
				Engine.ReleasePointer();
			}
			Engine.Step();
			Assert.True(target.CutSince(Engine.FrameCount));

			Engine.Run(_slicer.LifeTime);
			// expired is the frame after the first lifetime has passed. After a second lifetime no
			// cut may come at or after it, whether or not the pointer was released.
			int expired = Engine.FrameCount + 1;
			Engine.Run(_slicer.LifeTime);

			Assert.False(target.CutSince(expired));
		}
		#endregion
	}
}
