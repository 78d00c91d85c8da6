/*
 * Turns one finger's or the mouse's drag into a fading world-space trail and slices the ISliceable
 * objects it sweeps. Initialize allocates ring buffers and starts a per-frame coroutine. Each pass
 * samples screen input at most once per SampleTime, projects the sample to a far and a near world
 * point with the camera, and stores both at the ring head. The pass then raycasts the quads
 * between consecutive stored points, calls Slice on each ISliceable hit for the first time in that
 * pass and raises OnSliced. Finally it writes the near points into the LineRenderer and ages the
 * points, so old ones drop off the trail. Subclasses supply the sound hooks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ixrito.RightSlice
{
    public class Slicer : MonoBehaviour
    {
        /// <summary>
        /// Chooses unscaled time for sampling, decay and the first sample deadline, so the trail
        /// keeps working when Time.timeScale is zero.
        /// </summary>
        public bool IgnoreTimeScale = true;

        /// <summary>
        /// SampleTime: Time between samples.
        /// </summary>
        public float SampleTime = 0.01f;

        /// <summary>
        /// LifeTime: Time until the trail dissipates.
        /// </summary>
        public float LifeTime = 0.1f;

        /// <summary>
        /// LayerMask: Select the layers that can be sliced
        /// </summary>
        [SerializeField]
        [Tooltip("LayerMask: Select the layers that can be sliced")]
        private LayerMask _layerMask = ~0;

        /// <summary>
        /// Projects screen samples to world space; it must be set before input arrives, since every
        /// recorded sample calls ScreenToWorldPoint on it.
        /// </summary>
        [SerializeField]
        private Camera _camera;
        /// <summary>
        /// Shared hit buffer of 64 entries allocated in Initialize; each cast reports at most that
        /// many hits, and Sort reorders it in place.
        /// </summary>
        private RaycastHit[] _raycastBuffer;
        /// <summary>
        /// Scratch screen point: x and y in pixels, z the camera distance passed to
        /// ScreenToWorldPoint, first the far depth and then NearSliceZ.
        /// </summary>
        [SerializeField]
        private Vector3 _newPoint = Vector3.zero;

        /// <summary>
        /// Only the touch with this fingerId drives the trail; other touches are ignored.
        /// </summary>
        public int FingerId;

        /// <summary>
        /// MaxLength: Number of vertices in the trail
        /// </summary>
        public int MaxLength = 20;

        /// <summary>
        /// MouseInput: Handy for testing in the editor
        /// Touches will be replaced with mouse clicks
        /// </summary>
        public bool MouseInput;

        /// <summary>
        /// Time on the chosen clock at or after which the next input sample may be recorded.
        /// </summary>
        private float _timeToSample;

        /// <summary>
        /// Where the sliceable should be cut on the z axis
        /// Expects farZ > nearZ
        /// </summary>
        public float FarSliceZ = 1.0f;

        /// <summary>
        /// Far depth used at the top edge of the screen; when it differs from FarSliceZ, the far
        /// depth is interpolated by the sample's screen height.
        /// </summary>
        public float FarSliceTopZ = 1.0f;

        /// <summary>
        /// Camera distance of the near edge of the swept quad, and also the depth of the drawn
        /// trail points.
        /// </summary>
        public float NearSliceZ = 0.3f;

        /// <summary>
        ///  Radius: Radius of the trail 
        /// </summary>
        public float Radius = 0.1f;

        /// <summary>
        ///  LineScale: Scale the trail (no performance impact)
        /// </summary>
        public float LineScale = 1.0f;

        /// <summary>
        /// Optional: with no renderer assigned, the trail is still scanned and aged but not drawn.
        /// </summary>
        [SerializeField]
        private LineRenderer _lineRenderer;
        /// <summary>
        /// Ring buffers of MaxLength slots indexed by _head, holding each sample's far point, near
        /// point and remaining life.
        /// </summary>
        [SerializeField]
        private Vector3[] _farPoints;
        private Vector3[] _nearPoints;
        private float[] _lifeTime;

        /// <summary>
        /// Newest ring slot; it stays -1 until the first sample, which SetTrail checks before
        /// drawing.
        /// </summary>
        private int _head = -1;
        /// <summary>
        /// Count of live points ending at _head, capped at MaxLength / 2 each pass and trimmed by
        /// Decay.
        /// </summary>
        private int _length;
        /// <summary>
        /// Set while input is released, so the next sample starts a new stroke of length 1 and
        /// plays the slice sound.
        /// </summary>
        private bool _reset;

        /// <summary>
        /// Objects already sliced in the current ScanTrail pass; it is cleared at the start of each
        /// pass, so an object is cut at most once per pass but can be cut again next frame.
        /// </summary>
        private List<ISliceable> _ignoreList = new List<ISliceable>();

        /// <summary>
        /// Raised after Slice with the far start and end of the segment that hit the target.
        /// </summary>
        public delegate void Sliced(ISliceable target, Vector3 start, Vector3 end);
        public event Sliced OnSliced;
        /// <summary>
        /// Corners of the segment being scanned, set by ScanTrail so ScanLine can pass them to
        /// Slice.
        /// </summary>
        private Vector3 _directionStartFar;
        private Vector3 _directionEndFar;
        private Vector3 _directionStartNear;
        private Vector3 _directionEndNear;

        public bool Paused;

        // For debug purposes only
        public void GetHeadPos(ref Vector3 pos)
        {
            // Requires at least one recorded sample; while _head is -1 this index is out of range.
            pos = _farPoints[_head];
        }

        public void Initialize()
        {
            // Runs once: later calls find the coroutine already stored and change nothing, so
            // MaxLength changes made after this are not picked up.
            if (_updateLoop == null)
            {
                _farPoints = new Vector3[MaxLength];
                _nearPoints = new Vector3[MaxLength];
                _lifeTime = new float[MaxLength];

                for (int i = 0; i < MaxLength; i++)
                {
                    _farPoints[i] = Vector3.zero;
                    _farPoints[i].z = FarSliceZ;
                    _nearPoints[i] = Vector3.zero;
                    _nearPoints[i].z = NearSliceZ;
                    _lifeTime[i] = 0.0f;
                }

                if (IgnoreTimeScale)
                {
                    _timeToSample = Time.unscaledTime + SampleTime;
                }
                else
                {
                    _timeToSample = Time.timeSinceLevelLoad + SampleTime;
                }

                // Only the Windows editor counts as non-touch, which enables the mouse path.
                runningOnTouchDevice = RuntimePlatform.WindowsEditor != Application.platform;

                // StartCoroutine runs the first pass before returning, ahead of the buffer
                // allocation below; that pass stores at most one point, and ScanTrail needs two
                // before it casts.
                _updateLoop = StartCoroutine(UpdateLoop());

                _raycastBuffer = new RaycastHit[64];
                for (int i = 0; i < _raycastBuffer.Length; i++) {
                    _raycastBuffer[i] = new RaycastHit();
                }
            }
        }

        private IEnumerator UpdateLoop()
        {
            while (true)
            {
                TheLoop();
                yield return null;
            }
        }

        private void TheLoop()
        {
            bool hasPoint = false;
            // True while no input is held; it becomes false when the mouse button or
            // the tracked finger is down.
            bool released = true;

            float x = 0.0f, y = 0.0f;

            if (!Paused)
            {

                if (!runningOnTouchDevice && MouseInput)
                {
                    if (Input.GetMouseButton(0))
                    {
                        released = false;
                    }
                }
                else
                {
                    if (Input.touchCount > 0)
                    {
                        // The loop stops at the first touch matching FingerId.
                        for (int i = 0; i < Input.touchCount && released != false; i++)
                        {
                            Touch touch = Input.GetTouch(i);
                            if (touch.fingerId == FingerId)
                            {
                                released = false;
                                x = Input.GetTouch(i).position.x;
                                y = Input.GetTouch(i).position.y;
                                hasPoint = true;
                            }
                        }
                    }
                }

                float time;

                if (IgnoreTimeScale)
                {
                    time = Time.unscaledTime;
                }
                else
                {
                    time = Time.timeSinceLevelLoad;
                }

                // Points are recorded at most once per SampleTime; between samples hasPoint is
                // cleared so no point is stored, but scanning, drawing and decay still run.
                if (time >= _timeToSample)
                {
                    // Off touch devices, a held button or tracked touch takes the mouse position
                    // here, overwriting any touch coordinates read above.
                    if (!runningOnTouchDevice)
                    {
                        if (!released)
                        {
                            x = Input.mousePosition.x;
                            y = Input.mousePosition.y;
                            hasPoint = true;
                        }
                    }

                    // Sample again at next interval
                    _timeToSample = time + SampleTime;
                }
                else
                {
                    hasPoint = false;
                }
            }

            // While paused released stays true, so the trail resets and the slice sound stops.
            if (released)
            {
                _reset = true;
                StopSliceSound();
            }
            else if (hasPoint)
            {
                _newPoint.x = x;
                _newPoint.y = y;

                // Flat plane
                if (FarSliceZ == FarSliceTopZ)
                {
                    _newPoint.z = FarSliceZ;
                }
                else // Sloped plane, normalize to [0.f, 1.0f] range on the plane
                {
                    // Example: FarSliceZ 1, FarSliceTopZ 3 and y 540 on a 1080-pixel screen give z
                    // = 540 * 2 / 1080 + 1 = 2.
                    _newPoint.z = y * (FarSliceTopZ - FarSliceZ) / Screen.height;
                    _newPoint.z += FarSliceZ;
                }

                // World coordinates using the _farZ plane
                Vector3 a = _camera.ScreenToWorldPoint(_newPoint);

                // Only save a new vertex if we are alone or far enough from the previous one
                if ((_length <= 0) || (Vector3.Distance(_farPoints[_head], a) > 0.010f))
                {
                    // Advances _head around the ring, wrapping from MaxLength - 1 to 0; a sample
                    // within 0.01 units of the head instead overwrites the head slot.
                    if (_head < (MaxLength - 1))
                    {
                        ++_head;
                    }
                    else
                    {
                        _head = 0;
                    }

                    // Increase the length of the trail if it's not at maximum
                    ++_length;
                }

                // Save the top vertex (far edge of the plane)
                _farPoints[_head].x = a.x;
                _farPoints[_head].y = a.y;
                _farPoints[_head].z = a.z;

                // Set z to the near size, repeat process
                _newPoint.z = NearSliceZ;
                // The near point reuses the sample's screen x and y, so both points lie on the
                // same camera ray.
                a = _camera.ScreenToWorldPoint(_newPoint);
                _nearPoints[_head].x = a.x;
                _nearPoints[_head].y = a.y;
                _nearPoints[_head].z = a.z;

                // Reset the vertex life-time to maximum
                _lifeTime[_head] = LifeTime;

                if (_reset)
                {
                    PlaySliceSound();
                    _reset = false;

                    // Starting a stroke drops older points from the live range, so the trail
                    // restarts at this sample alone.
                    _length = 1;
                }
            }

            // Trail should be half the number of vertexes since it's repeated twice
            if (_length > (MaxLength / 2))
            {
                // With MaxLength 20, at most 10 points are live, matching the MaxLength / 2
                // positions SetTrail writes.
                _length = (MaxLength / 2);
            }

            ScanTrail();

            SetTrail();

            Decay();
        }

        // Override this
        protected virtual void PlaySliceSound() { }
        /// <summary>
        /// Called once per scanned segment whose casts sliced at least one object.
        /// </summary>
        protected virtual void PlayHitSound() { }
        /// <summary>
        /// Called every pass while input is released or paused; PlaySliceSound follows when the
        /// next stroke's first sample is stored.
        /// </summary>
        protected virtual void StopSliceSound() { }

        /// <summary>
        /// Ages _length slots by the frame's delta time and shortens the trail from its old end.
        /// </summary>
        private void Decay()
        {
            float t;

            if (IgnoreTimeScale)
            {
                t = Time.unscaledDeltaTime;
            }
            else
            {
                t = Time.deltaTime;
            }

            int index = 0;
            // The walk starts _length slots behind _head, wrapping into the top of the ring.
            int position = _head - _length;

            if (position < 0)
            {
                position += MaxLength;
            }

            for (int i = 0; i < _length; i++)
            {
                if (position >= MaxLength)
                {
                    position = 0;
                }

                _lifeTime[position] -= t;

                if (_lifeTime[position] <= 0.0f)
                {
                    // index keeps the walk position of the newest expired slot; for example, with
                    // five slots and expiries at i 0 and 2, _length drops from 5 to 3.
                    index = i;
                }

                ++position;
            }

            _length -= index;

            if (_length < 0)
            {
                _length = 0;
            }
        }

        /// <summary>
        /// Walks consecutive point pairs from oldest to newest and casts along the edges of the
        /// quad between them, so n live points give n - 1 segments.
        /// </summary>
        private void ScanTrail()
        {
            Vector3 p1, p2;
            Vector3 p3, p4;
            int tempPosition = _head;
            _ignoreList.Clear();

            if (0 < _length)
            {
                // Moves back to the oldest live point: head 2, length 5 and MaxLength 20 give -2,
                // which wraps to 18.
                tempPosition -= _length - 1;
            }

            if (tempPosition < 0)
            {
                tempPosition += MaxLength;
            }

            for (int i = 0; i < _length - 1; ++i)
            {
                p1 = _farPoints[tempPosition];
                p3 = _nearPoints[tempPosition];
                ++tempPosition;

                if (tempPosition >= MaxLength)
                {
                    tempPosition = 0;
                }

                p2 = _farPoints[tempPosition];
                p4 = _nearPoints[tempPosition];

                _directionStartFar = p1;
                _directionEndFar = p2;
                _directionStartNear = p3;
                _directionEndNear = p4;

                bool triggerHit = false;

                // Top edge
                if (ScanLine(ref p3, ref p1, false, 0.0f))
                {
                    triggerHit = true;
                }

                // Middle edge, on the front surface.
                if (ScanLine(ref p1, ref p2, true, Radius))
                {
                    triggerHit = true;
                }

                // Bottom edge
                if (ScanLine(ref p3, ref p4, false, 0.0f))
                {
                    triggerHit = true;
                }

                // Near edge
                if (ScanLine(ref p3, ref p2, false, 0.0f))
                {
                    triggerHit = true;
                }

                // Far edge
                if (ScanLine(ref p4, ref p1, false, 0.0f))
                {
                    triggerHit = true;
                }

                // Only the newest segment also casts from its near end to its far end, closing the
                // quad at the head.
                if ((_length - 2) == i) // bottom of the line
                {
                    if (ScanLine(ref p4, ref p2, false, 0.0f))
                    {
                        triggerHit = true;
                    }
                }

                if (triggerHit)
                {
                    PlayHitSound();
                }
            }
        }

        private bool InIgnoreList(ISliceable obj)
        {
            // Linear search by reference equality; null is never reported as listed.
            bool onList = false;

            if (obj != null)
            {
                int objCnt = _ignoreList.Count;
                if (objCnt > 0)
                {
                    int i;
                    for (i = 0; i < objCnt && !onList; ++i)
                    {
                        if (_ignoreList[i] == obj)
                        {
                            onList = true;
                        }
                    }
                }
            }

            return onList;
        }

        /// <summary>
        /// Orders the first totalHits entries by the distance from start to each hit's transform
        /// position, not the hit point, repeating passes until none swaps.
        /// </summary>
        private void Sort(ref Vector3 start, ref RaycastHit[] hits, int totalHits) {
            // Simple bubble sort.

            bool swapped = true;
            RaycastHit swap, temp;

            do {
                swapped = false;
                // temp carries the larger of each compared pair forward, so each pass bubbles the
                // farthest entry to the end.
                temp = hits[0];

                // With one hit the inner loop is empty, and the pass ends unswapped.
                for (int i = 0; i < (totalHits-1); ++i) {
                    swap = hits[i+1];
                    float first = Vector3.Distance(start, temp.transform.position);
                    float second = Vector3.Distance(start, swap.transform.position);

                    if (second < first) {
                        swapped = true;

                        hits[i] = swap;
                        hits[i+1] = temp;
                    }

                    temp = hits[i+1];
                }
            } while (swapped);   
        }

        /// <summary>
        /// Casts from start toward end over their distance against _layerMask and slices each newly
        /// hit ISliceable, nearest first; returns whether any was sliced.
        /// </summary>
        private bool ScanLine(ref Vector3 start, ref Vector3 end, bool capsule, float radius)
        {
            int totalHits = 0;
            bool triggerSound = false;

            if (capsule)
            {
                // capsule sweeps a sphere of the given radius; ScanTrail uses it only for the far
                // edge between samples, with Radius.
                totalHits = Physics.SphereCastNonAlloc(start, radius, (end - start).normalized, _raycastBuffer, Vector3.Distance(start, end), _layerMask);
            }
            else
            {
                totalHits = Physics.RaycastNonAlloc(start, end - start, _raycastBuffer, Vector3.Distance(start, end), _layerMask);
            }

            if (totalHits > 0)
            {
                // Sorting first makes Slice and OnSliced fire in near-to-far order along this
                // edge.
                Sort(ref start, ref _raycastBuffer, totalHits);

                for (int i = 0; i < totalHits; i++)
                {
                    // Do we need to ignore this object?
                    // Did we already cut the object during this slice?

                    var objReference = _raycastBuffer[i].collider.gameObject.GetComponent<ISliceable>();

                    // Colliders without an ISliceable on their own GameObject are skipped.
                    if ((objReference != null) && !InIgnoreList(objReference))
                    {
                        _ignoreList.Add(objReference);

                        // Passes the whole segment's corners rather than this edge, so every edge
                        // of a segment cuts with the same quad.
                        objReference.Slice(_directionStartNear, _directionEndNear, _directionStartFar, _directionEndFar);

                        if (OnSliced != null)
                        {
                            OnSliced(objReference, _directionStartFar, _directionEndFar);
                        }

                        triggerSound = true;
                    }
                }
            }

            return triggerSound;
        }

        /// <summary>
        /// Writes the near points, newest first, into the first MaxLength / 2 LineRenderer
        /// positions.
        /// </summary>
        private void SetTrail()
        {
            var i = 0;
            int tempPosition = 0;

            // Set the trail
            if ((-1 != _head) && (_lineRenderer != null))
            {
                // Width tapers from the trail's diameter at the newest point to 0.005 at the old
                // end; for example, Radius 0.1 and LineScale 1 give 0.2.
                _lineRenderer.startWidth = Radius * 2.0f * LineScale;
                _lineRenderer.endWidth = 0.005f;

                int maxPoints = MaxLength / 2;

                for (int j = 0; ((j < maxPoints) && (i < _length)); ++j)
                {
                    tempPosition = _head - i;

                    if (tempPosition < 0)
                    {
                        tempPosition += MaxLength;
                    }

                    _lineRenderer.SetPosition(j, _nearPoints[tempPosition]);
                    ++i;
                }

                // Unused positions repeat the last point written, or slot 0 when no point is live,
                // collapsing the tail onto one spot.
                while (i < maxPoints)
                {
                    _lineRenderer.SetPosition(i, _nearPoints[tempPosition]);
                    ++i;
                }
            }

        }

        /// <summary>
        /// Set in Initialize; it is false only in the Windows editor.
        /// </summary>
        private bool runningOnTouchDevice;
        /// <summary>
        /// Non-null once Initialize has run, which guards against a second start.
        /// </summary>
        private Coroutine _updateLoop;
    }
}
