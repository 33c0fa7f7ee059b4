/*
 * Positions one background layer each frame from the camera's x. FOLLOW mode keeps a single object
 * at the camera's x. SCROLL mode places two copies one width apart, moves them more slowly than
 * the camera and steps the pair forward one width at each cycle boundary, so the loop shows no
 * seam.
 */
using UnityEngine;


#region variable for scroll
// different type of scroll
// it will scroll at different ratio and seemless scroll
#endregion
public class CScroll
{
    #region varaible for scroll
    private GameObject m_Obj1;
    private GameObject m_Obj2;
    private CScroll.eType m_Type;
    // ratio that scroll effect, default to 0
    private float m_LayerSpeed;
    // width of the obj
    private float m_BoundSize;
    #endregion
    public CScroll(GameObject rollObj1, GameObject rollObj2, float layerSpeed, float boundsize)
    {
        m_Type = eType.SCROLL;
        m_Obj1 = rollObj1;
        m_Obj2 = rollObj2;
        m_LayerSpeed = layerSpeed;
        m_BoundSize = boundsize;
    }
    public CScroll(GameObject rollObj1)
    {
        m_Type = eType.FOLLOW;
        m_Obj1 = rollObj1;
    }

    public void Update(CGameLevelCamera cam, float playerSpeed)
    {
        if (m_Type == eType.FOLLOW)
        {
            if (m_Obj1 == null)
                return;
            // follow the camera on X
            m_Obj1.transform.Translate(cam.transform.position.x - m_Obj1.transform.position.x, 0, 0);
        }
        else if (m_Type == eType.SCROLL)
        {
            if(m_Obj1 == null)
                return;
            if(m_Obj2 == null)
                return;
            // When the layer speed is at or above the player speed, the factor is forced to 1
            // instead of zero or a negative value.
            float factor = playerSpeed - m_LayerSpeed;
            if(factor <= 0)
                factor = 1.0f;

            // moveRatio is the camera travel per cycle, sized so the layer falls exactly one width
            // behind the camera each cycle. The step at the boundary then lands the first copy
            // where the second one was.
            float moveRatio = playerSpeed * m_BoundSize / factor;
            int boundCount = (int)(cam.transform.position.x / moveRatio);
            float rollPos1 = boundCount * moveRatio;
            // Within a cycle the layer moves layerSpeed / playerSpeed as far as the camera.
            float rollPos = (cam.transform.position.x - rollPos1)
                * m_LayerSpeed / playerSpeed + rollPos1;
            m_Obj1.transform.Translate(rollPos - m_Obj1.transform.position.x, 0, 0);
            m_Obj2.transform.Translate(rollPos + m_BoundSize - m_Obj2.transform.position.x, 0, 0);
        }
    }

#region enum
    public enum eType
    {
        FOLLOW,
        SCROLL
    };
    #endregion
}
