/*
 * Helpers that fit a sprite to the camera's view at a given depth.
 */
using UnityEngine;

public class Utility : MonoBehaviour {

    private static Vector3 screenTo3D(float x2, float y2, float z)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(x2, y2, z));
    }

    //depth가 얼만큼 떨어진 위치에 따라서 
    //화면의 크기를 정확히 일치시킴
    public static Rect bound3D(float z)
    {
        Vector3 zero = screenTo3D(0, 0, z);
        Vector3 max = screenTo3D(Camera.main.pixelWidth, Camera.main.pixelHeight, z);

        return new Rect(zero.x, max.y, max.x - zero.x, max.y - zero.y);
    }

    public static Vector3 FullSizeSprite(Vector3 scale, SpriteRenderer render, Rect bound)
    {
        // Scales each axis by view size over sprite size: a view 10 wide and a sprite 2 wide at
        // scale 1 give 5. z becomes 1.
        return new Vector3(scale.x * (bound.size.x / render.bounds.size.x),
            scale.y * (bound.size.y / render.bounds.size.y), 1f);
    }
}
