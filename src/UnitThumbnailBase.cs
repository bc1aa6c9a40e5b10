using UnityEngine;

/// <summary>
/// Base of a unit's small battle thumbnail (GameReferenceContainer.thumbnailBasePrefab).
/// </summary>
public class UnitThumbnailBase : LanguageUtil
{
}
