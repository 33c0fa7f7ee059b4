/*
 * Turns player input into vertical movement and weapon aiming for one CPlayer each frame. Update
 * first sends new presses to the stage hit test. On desktop it then reads the W/S keys and the
 * left mouse button; on iOS and Android it walks the touch list. Screen x positions are scaled
 * into tk2d units and split by bounds from CGlobal into a left move region and a right aim region.
 * Left-region drags move the player vertically inside MoveYBound, and right-region presses set the
 * weapon target. Presses only start or continue while m_PressScene, raised by OnPress and lowered
 * by OnRelease, is positive, so those two calls must stay paired.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.MiniJSON;

public class CPlayControl
{
    private Vector2 m_Target;
    private readonly float MoveSpeed = 5f;
    /// <summary>
    /// x is the lowest and y the highest player y the keyboard or a drag may reach, in tk2d units.
    /// </summary>
    private readonly Vector2 MoveYBound = new Vector2(50, 500);
    public CPlayControl(CPlayer player)
    {
        m_Player = player;
        tk2dCamera cme = tk2dCamera.inst;
        Vector2 v0 = cme.TargetResolution;
        Vector2 v1 = cme.ScaledResolution;
        Debug.Log(string.Format("Target Resolution {0} {1} , tk2d Resolution {2} {3}", v0.x, v0.y, v1.x, v1.y));

        // Ratio from screen pixels to tk2d units. For example, a target height of 640 with a
        // scaled height of 320 gives 0.5.
        m_Screen2tk2dCameraScaleY = v1.y / v0.y;
        // X reuses the vertical ratio, so both axes scale uniformly.
        m_Screen2tk2dCameraScaleX = m_Screen2tk2dCameraScaleY;
        MoveRegionBoundX = CGlobal.m_MoveRegionBoundX;
        RotateRegionStartX = CGlobal.m_RotateRegionStartX;
    }
    /// <summary>
    /// Static, so it is shared by every instance and counts touch-path frames.
    /// </summary>
    static int m_TouchUpdateCount = 0;
    public void Update()
    {
        _ProcessSceneIOUpdate();

        // 非iOS和Android平台使用键盘和鼠标
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            _ProcessKeyboardUpdate();
            if (Input.GetMouseButton(0))
            {
                Vector3 mousePos = Input.mousePosition;
                int result_index = -1;
                // A mouse press only starts on the frame the button goes down while m_PressScene
                // is positive. A release frame or a non-positive count does nothing here.
                if (Input.GetMouseButtonDown(0) && m_PressScene > 0)
                {
                    result_index = HandleAllRegion(mousePos.x, mousePos.y, MouseStatus.JUSTDOWN);
                }
                else if (Input.GetMouseButtonUp(0) || m_PressScene <= 0)
                {
                }
                else
                {
                    result_index = HandleAllRegion(mousePos.x, mousePos.y, MouseStatus.DOWN);
                }
            }
            else
            {
                // With the button not held, any region still marked pressed gets JUSTUP, so
                // movement stops and the weapon target clears.
                if (m_bMovePressed)
                {
                    _HandleMoveRegion(0, 0, MouseStatus.JUSTUP);
                }
                if (m_bDirectionPressed)
                {
                    _HandleDirectionRegion(0, 0, MouseStatus.JUSTUP);
                }

            }
            // 上下移动
            if (m_PlayerMoveState == ePlayerMove.Up)
            {
                // Example: speed 200, deltaTime 0.02 and scale 1 from y 498 gives 502, clamped to
                // 500, so the player moves by 2. At the bound the step becomes 0.
                float dy = (CGlobal.GameInfoTable.m_PCKeyboardMoveSpeed * Time.deltaTime);
                float y1 = CMath.Clamp<float>(m_Screen2tk2dCameraScaleY * dy + m_Player.transform.position.y, MoveYBound.x, MoveYBound.y);
                float dy1 = y1 - m_Player.transform.position.y;
                // MoveState reflects the step actually taken after clamping, so holding a key
                // against a bound reads as idle.
                if (dy1 != 0)
                {
                    m_Player.MoveState = true;
                }
                else
                {
                    m_Player.MoveState = false;
                }
                m_Player.transform.Translate(0, dy1, 0);
            }
            else if (m_PlayerMoveState == ePlayerMove.Down)
            {
                float dy = -(CGlobal.GameInfoTable.m_PCKeyboardMoveSpeed * Time.deltaTime);
                float y1 = CMath.Clamp<float>(m_Screen2tk2dCameraScaleY * dy + m_Player.transform.position.y, MoveYBound.x, MoveYBound.y);
                float dy1 = y1 - m_Player.transform.position.y;
                if (dy1 != 0)
                {
                    m_Player.MoveState = true;
                }
                else
                {
                    m_Player.MoveState = false;
                }
                m_Player.transform.Translate(0, dy1, 0);
            }
            else
            {
                m_Player.MoveState = false;
            }
        }
        else
        {
            // Each region takes at most one touch per frame. The loop stops once both regions have
            // claimed one.
            bool moveDirty = false;
            bool rotateDirty = false;
            m_TouchUpdateCount++;
            foreach (Touch touch in Input.touches)
            {
                if (moveDirty && rotateDirty)
                {
                    break;
                }
                // Canceled touches are skipped here. Ended touches become JUSTUP and are passed
                // on.
                if (touch.phase == TouchPhase.Began ||
                    touch.phase == TouchPhase.Moved ||
                    touch.phase == TouchPhase.Stationary ||
                    touch.phase == TouchPhase.Ended)
                {
                    var touchPosition = (Vector3)touch.position;
                    MouseStatus status = _TouchPhase2MouseStatus(touch.phase);
                    float scale_x = touchPosition.x * m_Screen2tk2dCameraScaleX;
                    // Touches whose scaled x lies between MoveRegionBoundX and RotateRegionStartX
                    // fall in neither region and are ignored.
                    if (scale_x <= MoveRegionBoundX)
                    {
                        if (!moveDirty)
                        {
                            if (_HandleMoveRegion(touchPosition.x, touchPosition.y, status))
                            {
                                moveDirty = true;
                            }
                        }
                    }
                    else if (scale_x >= RotateRegionStartX)
                    {
                        if (!rotateDirty)
                        {
                            if (_HandleDirectionRegion(touchPosition.x, touchPosition.y, status))
                            {
                                rotateDirty = true;
                            }
                        }
                    }
                }
            }
            // A region pressed earlier but untouched this frame is released here. This covers
            // canceled touches and fingers that left the region.
            if (m_bMovePressed && !moveDirty)
            {
                _HandleMoveRegion(0, 0, MouseStatus.JUSTUP);
            }
            if (m_bDirectionPressed && !rotateDirty)
            {
                _HandleDirectionRegion(0, 0, MouseStatus.JUSTUP);
            }
        }
    }

    private enum MouseStatus
    {
        JUSTDOWN,
        DOWN,
        JUSTUP
    }

    /// <summary>
    /// Began maps to JUSTDOWN, and Moved or Stationary to DOWN, only while m_PressScene is
    /// positive. Every other case, including Ended, becomes JUSTUP.
    /// </summary>
    private MouseStatus _TouchPhase2MouseStatus(TouchPhase phase)
    {
        if ((phase == TouchPhase.Moved || phase == TouchPhase.Stationary))
        {
            if (m_PressScene > 0)
                return MouseStatus.DOWN;
        }
        if (phase == TouchPhase.Began && m_PressScene > 0)
            return MouseStatus.JUSTDOWN;
        return MouseStatus.JUSTUP;
    }
    /// <summary>
    /// 根据按下的坐标区域来判断
    /// 左边区域调用_HandleMoveRegion
    /// 右边区域调用_HandleDirectionRegion
    /// </summary>
    private int HandleAllRegion(float posx, float posy, MouseStatus status)
    {
        // The position is reread from Input.mousePosition rather than taken from posx and posy.
        // Both handlers return true, so -1 means the x fell in the gap between regions.
        Vector3 mousePos = Input.mousePosition;
        float scale_x = mousePos.x * m_Screen2tk2dCameraScaleX;
        if (scale_x <= MoveRegionBoundX)
        {
            if (  _HandleMoveRegion(mousePos.x, mousePos.y, status) )
            {
                return 0;
            }
        }
        else 
        {
            scale_x = mousePos.x * m_Screen2tk2dCameraScaleX;
            if (scale_x >= RotateRegionStartX)
            {
                if (_HandleDirectionRegion(mousePos.x, mousePos.y, status))
                {
                    return 1;
                }
            }

        }
        return -1;
    }
    /// <summary>
    /// Dragging is relative: the player's y follows the finger's offset from where the press began.
    /// </summary>
    private bool _HandleMoveRegion(float x, float y, MouseStatus status)
    {
        if (status == MouseStatus.JUSTDOWN)
        {
            if (!m_bMovePressed)
            {
                m_MovePressPoint = y;
                m_PlayerPos = m_Player.transform.position.y;
                m_bMovePressed = true;
                // Starting a drag switches auto fire off.
                if (CGameApp.App.gameinfo.AutoFire)
                {
                    CGameApp.App.gameinfo.AutoFire = false;
                }
            }
        }
        else if (status == MouseStatus.DOWN)
        {
            if (m_bMovePressed)
            {
                // Example: pressed at y 100 with the player at 300, scale 0.5, drag ratio 2 and
                // finger now at 150 gives 0.5*50*2+300 = 350, then clamped.
                float Ypos = CMath.Clamp<float>(m_Screen2tk2dCameraScaleY * (y - m_MovePressPoint) * CGlobal.GameInfoTable.m_PCDragMoveSpeedRatio + m_PlayerPos, MoveYBound.x, MoveYBound.y);
                float dy = Ypos - m_Player.transform.position.y;
                if (dy != 0)
                {
                    m_Player.MoveState = true;
                }
                else
                {
                    m_Player.MoveState = false;
                }
                m_Player.transform.Translate(0, dy, 0);
            }
            else
            {
                // A DOWN with no earlier JUSTDOWN anchors the drag at the current point, so the
                // player does not jump.
                m_MovePressPoint = y;
                m_PlayerPos = m_Player.transform.position.y;
                m_bMovePressed = true;
            }
        }
        else
        {
            // Any JUSTUP ends the drag and marks the player idle.
            m_bMovePressed = false;
            m_Player.MoveState = false;
        }
        return true;
    }
    private bool _HandleDirectionRegion(float x, float y, MouseStatus status)
    {
        if (status != MouseStatus.JUSTUP)
        {
            // The aim target is passed in tk2d units by scaling both screen coordinates.
            m_Player.SetWeaponTarget(true, x * m_Screen2tk2dCameraScaleX, y * m_Screen2tk2dCameraScaleY);
            m_bDirectionPressed = true;
        }
        else
        {
            // Releasing clears the target, passing false with a zero position.
            m_Player.SetWeaponTarget(false, 0, 0);
            m_bDirectionPressed = false;
        }
        return true;
    }


    private void _ProcessKeyboardUpdate()
    {
        // W wins when both W and S are held.
        if (Input.GetKey(KeyCode.W))
        {
            m_PlayerMoveState = ePlayerMove.Up;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            m_PlayerMoveState = ePlayerMove.Down;
        }
        else
        {
            m_PlayerMoveState = ePlayerMove.None;
        }
    }

    private float m_Screen2tk2dCameraScaleY = 1.0f;
    private float m_Screen2tk2dCameraScaleX = 1.0f;

    public void OnDrawGizmos()
    {
        // Draws the region bounds in tk2d space: vertical lines at the two x bounds spanning y 0
        // to 640, and the two y limits across the move region.
        Gizmos.color = new Color(0, 0, 1);
        {
            float r = 640;
            float l = 0;
            Gizmos.DrawLine(new Vector3(MoveRegionBoundX, r, 1), new Vector3(MoveRegionBoundX, l, 1));
            Gizmos.DrawLine(new Vector3(RotateRegionStartX, r, 1), new Vector3(RotateRegionStartX, l, 1));
            Gizmos.DrawLine(new Vector3(0, MoveYBound.x, 1), new Vector3(MoveRegionBoundX, MoveYBound.x, 1));
            Gizmos.DrawLine(new Vector3(0, MoveYBound.y, 1), new Vector3(MoveRegionBoundX, MoveYBound.y, 1));
        }
    }

    private readonly float MoveRegionBoundX;
    private readonly float RotateRegionStartX;

    private float m_MoveDestination = 0;
    private bool m_bMovePressed = false;
    private float m_MovePressPoint = 0;
    private float m_PlayerPos = 0;

    private bool m_bDirectionPressed = false;

    /// <summary>
    /// Net count of OnPress minus OnRelease calls. Pointer presses only start or continue while it
    /// is above zero.
    /// </summary>
    private int m_PressScene = 0;
    public void OnPress()
    {
        m_PressScene++;
    }

    public void OnRelease()
    {
        m_PressScene--;
    }

    private void _ProcessSceneIOUpdate()
    {
        // Hit testing sees raw screen coordinates of new mouse clicks and began touches,
        // regardless of region or m_PressScene.
        if (Input.GetMouseButton(0) || Input.touchCount != 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 mousePos = Input.mousePosition;
                _TryHitReward(mousePos.x, mousePos.y);
            }
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    _TryHitReward(touch.position.x, touch.position.y);
                }
            }
        }
    }

    private void _TryHitReward(float x, float y)
    {
        CGameStage.Inst.TryHit(x, y);
    }

    enum ePlayerMove
    {
        None = 0,
        Up,
        Down
    };
    ePlayerMove m_PlayerMoveState = ePlayerMove.None;
    CPlayer m_Player;
}
