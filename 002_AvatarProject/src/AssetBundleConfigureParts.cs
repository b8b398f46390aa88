using System;

/// <summary>
/// Which body parts an item hides. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class HideItem
{
}

/// <summary>
/// The kind of bundle an asset is. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class ASItem
{
}

/// <summary>
/// The prefab of a face-part replacement. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class FaceShapeItem
{
}

/// <summary>
/// A face texture part. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class FaceTexturePart
{
}

/// <summary>
/// Hair settings. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class HairProperty
{
}

/// <summary>
/// Effect settings. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class FXProperty
{
}

/// <summary>
/// Camera settings of an item. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class CameraProperty
{
}

/// <summary>
/// Mole settings. Part of an item's AssetBundleConfigure (editor data; nothing reads its contents).
/// </summary>
[Serializable]
public class NevusProperty
{
}

/// <summary>
/// The texture kind of an item's AssetBundleConfigure (editor data; nothing reads it).
/// </summary>
public enum ETextureType
{
}
