/*
 * Moves the camera after the player, only forward in x and, only on level 3, in y; MoveCamera and
 * MoveCameraMap3 stop the following and tween to fixed points.
 */
using UnityEngine;

public class SmoothFollowPlayer : MonoBehaviour
{
    public float smooth = 5f;
    public Vector3 posBoss;
    public Vector3 posMap3;
    public float timeMove = 1f;

    bool isFollow = true;

    void Update()
    {
        if (!isFollow || GameManager.staticPlayer == null)
        {
            return;
        }
        Vector3 cur = transform.position;
        Vector3 target = GameManager.staticPlayer.transform.position;
        float t = smooth * Time.deltaTime;
        // Each frame closes smooth * deltaTime of the gap, 5 * 0.02 = 0.1 of it at 50 frames a
        // second; Max keeps x from going back.
        float x = Mathf.Max(cur.x, Mathf.Lerp(cur.x, target.x, t));
        float y = GameManager.Instance.curLevel == 3 ? Mathf.Lerp(cur.y, target.y, t) : cur.y;
        transform.position = new Vector3(x, y, cur.z);
    }

    public void MoveCamera()
    {
        isFollow = false;
        LeanTween.move(gameObject, posBoss, timeMove).setOnComplete(OnMoveComplete);
    }

    void OnMoveComplete()
    {
        ControlPlayer.Instance.isDisableJoystick = false;
    }

    public void MoveCameraMap3()
    {
        isFollow = false;
        LeanTween.move(gameObject, posMap3, timeMove);
    }
}
