// Stand-in for the Spine runtime (Spine): Skeleton and Bone.
// The skeleton keeps the colour it is given and hands out one Bone per name.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        public Color color { get; private set; } = Color.white;

        public void SetColor(Color color)
        {
            this.color = color;
        }

        // a bone by that name (always found), the same one each time
        public Bone FindBone(string boneName)
        {
            if (!bones.TryGetValue(boneName, out var bone))
            {
                bone = new Bone(boneName);
                bones[boneName] = bone;
            }
            return bone;
        }
    }

    public class Bone
    {
        internal Bone(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
