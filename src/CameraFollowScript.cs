/*
 * Places the camera every frame at the player's position plus an offset. After SwitchCameraToNear
 * it uses the closer offset and a narrower field of view, and while a shake timer runs it adds
 * random jitter.
 */
using UnityEngine;

/// <summary>
/// 跟随角色的镜头：拉近、震动
/// </summary>
public class CameraFollowScript : MonoBehaviour
{
    public static CameraFollowScript instance;

    public Vector3 offset = new Vector3(0, 4, -6);      //镜头相对角色的位置
    public Vector3 nearOffset = new Vector3(0, 2, -3);  //拉近后的位置
    public float shakeTime = 0.3f;                      //震动时间
    public float shakeRange = 0.2f;                     //震动幅度

    private Camera m_camera;
    private bool m_isNear;
    private float m_shakeTime;

    void Awake()
    {
        instance = this;
        m_camera = GetComponent<Camera>();
    }

    /// <summary>
    /// 镜头拉近到角色（死亡、结算）
    /// </summary>
    public void SwitchCameraToNear(float fieldOfView = 45.0f)
    {
        m_isNear = true;
        m_camera.fieldOfView = fieldOfView;
    }

    public void ShakeCamera()
    {
        m_shakeTime = shakeTime;
    }

    void Update()
    {
        // 角色复活后镜头回到原处
        if (m_isNear && GameManager.instance.speed > 0)
        {
            // The near view holds only while GameManager's speed is 0, so a call made while the
            // player is still moving is undone on the next frame; 60 puts the field of view back.
            m_isNear = false;
            m_camera.fieldOfView = 60;
        }
        Vector3 pos = PlayerController.instance.transform.position + (m_isNear ? nearOffset : offset);
        if (m_shakeTime > 0)
        {
            m_shakeTime -= Time.deltaTime;
            // Jitter is on x and y only, within plus or minus shakeRange, and calling ShakeCamera
            // again restarts the full shake time.
            pos += new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), 0);
        }
        transform.position = pos;
    }
}
