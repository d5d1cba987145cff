/*
 * Marks a child for AdjustElementToFitWidth to size and place in its row.
 */
using UnityEngine;

public class AdjustableElement : CachedRectTransform
{
}
