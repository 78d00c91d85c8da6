/*
 * Gives each zombie a look picked from a list of ZombieMeshSet assets. On Start it draws one set
 * index and passes that same index to both SetZombieModel and SetMaterial, so the meshes and the
 * material come from the same set. The material is chosen once and shared by every listed
 * renderer.
 */
using UnityEngine;

namespace BloodDrift
{
    public class ZombieMeshSetter : MonoBehaviour
    {
        /// <summary>
        /// Every entry needs all fifteen meshes, because SetZombieModel assigns each one without a
        /// null check.
        /// </summary>
        [SerializeField]
        private ZombieMeshSet[] _sets;

        /// <summary>
        /// Filled in the editor with the Get Renderers context menu.
        /// </summary>
        [SerializeField]
        private Renderer[] _renderers;

        public MeshFilter Head;
        public MeshFilter Torso;
        public MeshFilter Pelvis;
                
        public MeshFilter LeftUpperArm;
        public MeshFilter LeftLowerArm;
        public MeshFilter LeftHand;

        public MeshFilter RightUpperArm;
        public MeshFilter RightLowerArm;
        public MeshFilter RightHand;
        
        public MeshFilter LeftUpperLeg;
        public MeshFilter LeftLowerLeg;
        public MeshFilter LeftFoot;

        public MeshFilter RightUpperLeg;
        public MeshFilter RightLowerLeg;
        public MeshFilter RightFoot;

        private void Start()
        {
            // Integer Random.Range excludes the upper bound; with three sets it returns 0, 1 or 2.
            int random = Random.Range(0, _sets.Length);

            SetZombieModel(random);
            SetMaterial(random);
        }

        public void SetZombieModel(int setIndex)
        {
            // sharedMesh uses the set's mesh asset directly, without making a copy for this
            // object.
            Head.sharedMesh = _sets[setIndex].Head;
            Torso.sharedMesh = _sets[setIndex].Torso;
            Pelvis.sharedMesh = _sets[setIndex].Pelvis;

            LeftUpperArm.sharedMesh = _sets[setIndex].LeftUpperArm;
            LeftLowerArm.sharedMesh = _sets[setIndex].LeftLowerArm;
            LeftHand.sharedMesh = _sets[setIndex].LeftHand;

            RightUpperArm.sharedMesh = _sets[setIndex].RightUpperArm;
            RightLowerArm.sharedMesh = _sets[setIndex].RightLowerArm;
            RightHand.sharedMesh = _sets[setIndex].RightHand;

            LeftUpperLeg.sharedMesh = _sets[setIndex].LeftUpperLeg;
            LeftLowerLeg.sharedMesh = _sets[setIndex].LeftLowerLeg;
            LeftFoot.sharedMesh = _sets[setIndex].LeftFoot;

            RightUpperLeg.sharedMesh = _sets[setIndex].RightUpperLeg;
            RightLowerLeg.sharedMesh = _sets[setIndex].RightLowerLeg;
            RightFoot.sharedMesh = _sets[setIndex].RightFoot;
        }

        public void SetMaterial(int setIndex)
        {
            // One material is drawn for the whole body, so every part matches.
            Material material = _sets[setIndex].GetRandomMaterial();

            for(int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].sharedMaterial = material;
            }
        }

        [ContextMenu("Get Renderers")]
        private void GetRenderers()
        {
            // Collects renderers on this object and all its children, replacing whatever list was
            // there.
            _renderers = GetComponentsInChildren<Renderer>();
        }

    }
}
