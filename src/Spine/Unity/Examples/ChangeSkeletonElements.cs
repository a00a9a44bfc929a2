/*
 * Swaps the three hat attachments on a Spine skeleton to atlas regions chosen by hat number.
 * changeHat gives the skeleton its own copy of the skin. Then, for back, front and side, it copies
 * the named attachment in hatSlot, points the copy at the new region and stores it back in the
 * cloned skin.
 */
using UnityEngine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;

namespace Spine.Unity.Examples {
	public class ChangeSkeletonElements : MonoBehaviour {

		[Header("MeshAttachment.SetRegion")]
		public bool applyHeadRegion;
		/// <summary>
		/// The region fields appear as drop-downs over this atlas, but changeHat overwrites them
		/// from the hat number.
		/// </summary>
		public SpineAtlasAsset hatSource;
		[SpineAtlasRegion("hatSource")]
		public string hatRegionBack;
		[SpineAtlasRegion("hatSource")]
		public string hatRegionFront;
		[SpineAtlasRegion("hatSource")]
		public string hatRegionSide;
		[SpineSlot]
		public string hatSlot;
		[SpineAttachment(currentSkinOnly: true)]
		public string hatBackName;
		[SpineAttachment(currentSkinOnly: true)]
		public string hatFrontName;
		[SpineAttachment(currentSkinOnly: true)]
		public string hatSideName;

		// Use this for initialization
		void Start () {
		}

		// Update is called once per frame
		void Update () {

		}

		public void changeHat (int hatNumber) {
			var skeletonAnim = GetComponent<SkeletonAnimation>();
			var skeleton = skeletonAnim.Skeleton;
			// Working on an unshared skin keeps these edits on this skeleton instance.
			var clonedSkin = skeleton.UnshareSkin(true, false, skeletonAnim.AnimationState);
			// Names are padded to four digits: hat 7 gives "bob_hat_back0007" and hat 12 gives
			// "bob_hat_back0012".
			if (hatNumber < 10) {
				hatRegionBack = "bob_hat_back000" + hatNumber;
				hatRegionFront = "bob_hat_front000" + hatNumber;
				hatRegionSide = "bob_hat_side000" + hatNumber;
			} else {
				hatRegionBack = "bob_hat_back00" + hatNumber;
				hatRegionFront = "bob_hat_front00" + hatNumber;
				hatRegionSide = "bob_hat_side00" + hatNumber;
			}
			var hatRegion = hatSource.GetAtlas().FindRegion(hatRegionBack);
			int slotIndex = skeleton.FindSlotIndex(hatSlot);
			// The attachment is copied before SetRegion, so the original in the skin data keeps
			// its region.
			var attachment = clonedSkin.GetAttachment(slotIndex, hatBackName).GetCopy(true);
			attachment.SetRegion(hatRegion);
			clonedSkin.SetAttachment(slotIndex, hatBackName, attachment);
			hatRegion = hatSource.GetAtlas().FindRegion(hatRegionFront);
			slotIndex = skeleton.FindSlotIndex(hatSlot);
			attachment = clonedSkin.GetAttachment(slotIndex, hatFrontName).GetCopy(true);
			attachment.SetRegion(hatRegion);
			clonedSkin.SetAttachment(slotIndex, hatFrontName, attachment);
			hatRegion = hatSource.GetAtlas().FindRegion(hatRegionSide);
			slotIndex = skeleton.FindSlotIndex(hatSlot);
			attachment = clonedSkin.GetAttachment(slotIndex, hatSideName).GetCopy(true);
			attachment.SetRegion(hatRegion);
			clonedSkin.SetAttachment(slotIndex, hatSideName, attachment);
		}
	}
}
