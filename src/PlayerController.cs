using UnityEngine;

/// <summary>
/// 跑酷中的角色
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;

    public CharacterController m_characterController;      //角色控制器
    public CharacterState characterState = CharacterState.Normal;

    void Awake()
    {
        instance = this;
        m_characterController = GetComponent<CharacterController>();
    }
}
