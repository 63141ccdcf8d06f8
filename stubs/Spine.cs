// Stand-in for the Spine runtime (Spine, Spine.Unity): no rendering; a skeleton remembers its skin and colour, an animation state its track 0.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string SkinName { get; private set; }
        public Color Color { get; private set; } = new Color(1f, 1f, 1f, 1f);

        public void SetSkin(string skinName) { SkinName = skinName; }

        public void SetColor(Color color) { Color = color; }
    }

    public class AnimationState
    {
        // Track 0 only: the animation playing now and the last one queued after it.
        public string Current { get; private set; }
        public string Queued { get; private set; }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex != 0) return;
            Current = animationName;
            Queued = null;
        }

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (trackIndex != 0) return;
            if (Current == null) Current = animationName;
            else Queued = animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Serialized like Spine's own field, so a clone starts with it; the skeleton and state are each component's own.
        [SerializeField] string _animationName;
        Skeleton m_skeleton;
        AnimationState m_state;

        public Skeleton Skeleton => m_skeleton ?? (m_skeleton = new Skeleton());
        public Skeleton skeleton => Skeleton;

        public AnimationState state
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new AnimationState();
                    if (!string.IsNullOrEmpty(_animationName)) m_state.SetAnimation(0, _animationName, false);
                }
                return m_state;
            }
        }

        // The animation now on track 0.
        public string AnimationName
        {
            get { return state.Current; }
            set
            {
                _animationName = value;
                if (state.Current != value) state.SetAnimation(0, string.IsNullOrEmpty(value) ? null : value, false);
            }
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public string startingAnimation;
        Skeleton m_skeleton;
        AnimationState m_state;

        public Skeleton Skeleton => m_skeleton ?? (m_skeleton = new Skeleton());

        public AnimationState AnimationState
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new AnimationState();
                    if (!string.IsNullOrEmpty(startingAnimation)) m_state.SetAnimation(0, startingAnimation, false);
                }
                return m_state;
            }
        }
    }
}
