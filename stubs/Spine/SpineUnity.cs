// Stand-in for the spine-unity runtime (namespaces Spine.Unity and Spine.Unity.AttachmentTools): the skeleton
// components (SkeletonRenderer, SkeletonAnimation, SkeletonGraphic), the atlas asset, the extension methods and the
// inspector attributes the scripts use. Nothing is rendered or animated: the components hold the state the scripts
// set and read (animation name, loop, time scale, skeleton, skin, colour).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName = "default";

        // Built on first use from initialSkinName; a copy made by Instantiate builds its own.
        Skeleton skeletonValue;

        public Skeleton skeleton { get { return Skeleton; } }

        public Skeleton Skeleton
        {
            get
            {
                if (skeletonValue == null) skeletonValue = new Skeleton(initialSkinName);
                return skeletonValue;
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public bool loop;
        public float timeScale = 1;

        [SerializeField]
        string _animationName;

        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null) state = new AnimationState { animationName = string.IsNullOrEmpty(_animationName) ? null : _animationName, loop = loop };
                return state;
            }
        }

        // Setting the name playing with the same loop changes nothing, so a script may set it every frame; another
        // name (known or not: there is no skeleton data to check it against) starts on track 0 with the current loop,
        // and an empty name clears the track.
        public string AnimationName
        {
            get { return AnimationState.animationName; }
            set
            {
                if (AnimationState.animationName == value && state.loop == loop) return;
                _animationName = value;
                AnimationState.animationName = string.IsNullOrEmpty(value) ? null : value;
                state.loop = loop;
            }
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
    }

    public class SpineAtlasAsset : Object
    {
        Atlas atlas;

        public Atlas GetAtlas()
        {
            if (atlas == null) atlas = new Atlas();
            return atlas;
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
            skeleton.A = color.a;
        }
    }

    // Inspector attributes: they only mark fields for the editor.
    public class SpineAtlasRegion : PropertyAttribute
    {
        public SpineAtlasRegion(string atlasAssetField = "") { }
    }

    public class SpineSlot : PropertyAttribute
    {
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true, bool fallbackToTextField = false) { }
    }

    public class SpineAttachment : PropertyAttribute
    {
        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false, string slotField = "", string dataField = "", string skinField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }

    public class SpineEvent : PropertyAttribute
    {
        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }
}

namespace Spine.Unity.AttachmentTools
{
    public static class SkinUtilities
    {
        // Puts a copy of the current skin (named "cloned skin", as spine-unity names it) on the skeleton, with the
        // default skin's attachments under it when asked, so edits to it touch this skeleton only.
        public static Skin UnshareSkin(this Skeleton skeleton, bool includeDefaultSkin, bool unshareAttachments, AnimationState state = null)
        {
            Skin clone = new Skin("cloned skin");
            if (includeDefaultSkin) CopyAttachments(skeleton.FindSkin("default"), clone, unshareAttachments);
            CopyAttachments(skeleton.Skin, clone, unshareAttachments);
            skeleton.Skin = clone;
            return clone;
        }

        static void CopyAttachments(Skin from, Skin to, bool copy)
        {
            foreach (var pair in from.attachments)
            {
                to.attachments[pair.Key] = copy ? pair.Value.GetCopy(true) : pair.Value;
            }
        }
    }

    public static class AttachmentCloneExtensions
    {
        public static Attachment GetCopy(this Attachment o, bool cloneMeshesAsLinked)
        {
            return new Attachment(o.Name) { RendererObject = o.RendererObject };
        }
    }

    public static class AttachmentRegionExtensions
    {
        public static void SetRegion(this Attachment attachment, AtlasRegion region, bool updateOffset = true)
        {
            attachment.RendererObject = region;
        }
    }
}
