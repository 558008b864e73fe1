/*
 * Resizes a sliced-sprite container to the child's world bounds plus padding, then moves the child
 * inside it. padding.x is the gap from the container's left edge and padding.y the gap below its
 * top edge, while z and w only add width and height.
 */
using UnityEngine;

public static class UIMath
{
    public static void StretchSprite(UISlicedSprite container, Transform child, Vector4 padding, bool makePixelPerfect = true)
    {
        Transform trans = container.cachedTransform;
        Bounds childBounds = NGUIMath.CalculateAbsoluteWidgetBounds(child, false, false);
        Bounds containBounds = NGUIMath.CalculateAbsoluteWidgetBounds(trans, false, false);
        // Dividing by the child's local scale means TransformPoint leaves the padding in the
        // parent's scale.
        Vector3 leftBottom = child.TransformPoint(new Vector3(-padding.x / child.localScale.x, padding.y / child.localScale.y));
        Vector3 rightTop = child.TransformPoint(new Vector3(padding.z / child.localScale.x, -padding.w / child.localScale.y));
        Vector3 oldPos = child.TransformPoint(new Vector3(0, 0, 0));

        float width = childBounds.size.x + rightTop.x - leftBottom.x;
        float height = childBounds.size.y + leftBottom.y - rightTop.y;

        Vector3 scale = trans.localScale;
        // Setting scale to world size over lossy scale gives the container that world size; a
        // lossy scale of zero divides by zero.
        scale.x *= width / trans.lossyScale.x;
        scale.y *= height / trans.lossyScale.y;
        trans.localScale = scale;
        if (makePixelPerfect) {
            container.MakePixelPerfect();
        }

        // Measured again because scaling and MakePixelPerfect come between the two measurements.
        containBounds = NGUIMath.CalculateAbsoluteWidgetBounds(trans, false, false);
        float dx = containBounds.min.x + oldPos.x - leftBottom.x - childBounds.min.x;
        float dy = containBounds.max.y + oldPos.y - leftBottom.y - childBounds.max.y;
        child.position += new Vector3(dx, dy);
    }
}
