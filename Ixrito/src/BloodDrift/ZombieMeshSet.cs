/*
 * Asset holding one mesh for each body part plus a pool of materials; ZombieMeshSetter copies one
 * set onto a zombie.
 */
using UnityEngine;

namespace BloodDrift
{
    public class ZombieMeshSet : ScriptableObject
    {
        public Material[] Materials;

        public Mesh Head;
        public Mesh Torso;
        public Mesh Pelvis;

        public Mesh LeftUpperArm;
        public Mesh LeftLowerArm;
        public Mesh LeftHand;

        public Mesh RightUpperArm;
        public Mesh RightLowerArm;
        public Mesh RightHand;

        public Mesh LeftUpperLeg;
        public Mesh LeftLowerLeg;
        public Mesh LeftFoot;

        public Mesh RightUpperLeg;
        public Mesh RightLowerLeg;
        public Mesh RightFoot;

        /// <summary>
        /// The int Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        /// picked; an empty array throws.
        /// </summary>
        public Material GetRandomMaterial()
        {
            return Materials[Random.Range(0, Materials.Length)];
        }

    }
}
