// Stand-in for the Spine runtime's skeleton model (namespace Spine: Skeleton, Skin, Attachment, Atlas, AtlasRegion,
// AnimationState). No skeleton data or atlas file is read and nothing is posed or drawn: a skeleton holds the state
// the scripts set and read (flip, colour, skin, animation on track 0). With no data to say which skins, slots,
// attachments and regions exist, each is a blank placeholder made the first time it is named, as missing art is
// elsewhere in the stand-in.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
        readonly List<string> slots = new List<string>();

        public bool FlipX { get; set; }

        // The tint set with SkeletonExtensions.SetColor (Spine's own R, G, B, A).
        public float R = 1, G = 1, B = 1, A = 1;

        public Skin Skin { get; internal set; }

        internal Skeleton(string skinName)
        {
            SetSkin(string.IsNullOrEmpty(skinName) ? "default" : skinName);
        }

        public void SetSkin(string skinName)
        {
            Skin = FindSkin(skinName);
        }

        internal Skin FindSkin(string skinName)
        {
            Skin skin;
            if (!skins.TryGetValue(skinName, out skin))
            {
                skin = new Skin(skinName);
                skins[skinName] = skin;
            }
            return skin;
        }

        public int FindSlotIndex(string slotName)
        {
            string key = slotName ?? "";
            int index = slots.IndexOf(key);
            if (index >= 0) return index;
            slots.Add(key);
            return slots.Count - 1;
        }
    }

    public class Skin
    {
        internal readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();

        public string Name { get; private set; }

        internal Skin(string name) { Name = name; }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            if (!attachments.TryGetValue((slotIndex, name ?? ""), out attachment))
            {
                attachment = new Attachment(name);
                attachments[(slotIndex, name ?? "")] = attachment;
            }
            return attachment;
        }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            attachments[(slotIndex, name ?? "")] = attachment;
        }
    }

    public class Attachment
    {
        public string Name { get; private set; }

        // The atlas region the attachment shows (Spine's RendererObject), set with SetRegion.
        public object RendererObject { get; internal set; }

        internal Attachment(string name) { Name = name; }
    }

    public class Atlas
    {
        readonly Dictionary<string, AtlasRegion> regions = new Dictionary<string, AtlasRegion>();

        public AtlasRegion FindRegion(string name)
        {
            AtlasRegion region;
            if (!regions.TryGetValue(name ?? "", out region))
            {
                region = new AtlasRegion { name = name };
                regions[name ?? ""] = region;
            }
            return region;
        }
    }

    public class AtlasRegion
    {
        public string name;
    }

    // Track 0 only: the animation last started and whether it loops.
    public class AnimationState
    {
        internal string animationName;
        internal bool loop;

        internal AnimationState() { }
    }
}
