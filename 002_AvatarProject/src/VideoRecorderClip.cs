/*
 * Holds one recorded take: its name, the start and end frame in clipRange, its 1-based index, its
 * microphone file and per-frame capture data. Blend shapes, head and body rotations and camera
 * positions are each kept in a dictionary keyed by frame index. ResetFrameItem empties those
 * dictionaries but keeps the range, index and audio file.
 */
using System.Collections.Generic;

public class VideoRecorderClip
{
	public string clipName;

	public int clipLength;

	public int[] clipRange;

	public int clipIndex;

	public string audioFile;

	public Dictionary<int, List<BlendShapCache>> BlendShapes;

	public Dictionary<int, AvatarRotationTransform> AvatarHeadTransforms;

	public Dictionary<int, AvatarRotationTransform> AvatarBodyTransforms;

	public Dictionary<int, AvatarPositionTransform> MainCameraTransforms;

	public VideoRecorderClip(string cn)
	{
		BlendShapes = new Dictionary<int, List<BlendShapCache>>();
		AvatarHeadTransforms = new Dictionary<int, AvatarRotationTransform>();
		AvatarBodyTransforms = new Dictionary<int, AvatarRotationTransform>();
		MainCameraTransforms = new Dictionary<int, AvatarPositionTransform>();
		clipName = cn;
		clipLength = 0;
		clipIndex = 1;
		clipRange = new int[2];
	}

	public void ResetFrameItem()
	{
		BlendShapes.Clear();
		AvatarHeadTransforms.Clear();
		AvatarBodyTransforms.Clear();
		MainCameraTransforms.Clear();
	}
}
