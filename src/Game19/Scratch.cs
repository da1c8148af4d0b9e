/*
 * Erases the cover of one scratch card by making texture pixels transparent where the cursor
 * moves. The scratch size, whether scratching is on, the last cursor point and the game reference
 * are static, so every card shares them, and GamePageMgr sets them. Each card keeps its own
 * texture and a copy for restoring. Each frame, a card under the cursor clears a band from the
 * last point and a disc at the cursor.
 */
using UnityEngine;
using Game19;

namespace Game19
{
public class Scratch : MonoBehaviour
{
	const int DefaultSize = 20;
	Transform m_Trans;
	Texture2D m_OriTexture, m_ItemTexture;
	bool m_bHover;
	Vector3 m_ScreenPos;
	/// <summary>
	/// Radius in pixels; a band or disc is twice this across.
	/// </summary>
	static int m_ScratchSize;
	static bool m_bStartScratch = false;
	static Vector3 m_PrePos = Vector3.zero;
	public static Game19 m_Game19;

	void OnDestroy()
	{
		// Any card being destroyed clears the shared reference for all of them.
		m_Game19 = null;
	}

	// Use this for initialization
	void Start ()
	{
		m_ScratchSize = DefaultSize;
		m_Trans = transform;
		// The sprite's own texture is edited in place; the clone made next keeps the starting
		// pixels for Restore.
		m_ItemTexture = m_Trans.GetComponent<UI2DSprite>().sprite2D.texture;

		m_OriTexture = Instantiate( m_ItemTexture ) as Texture2D;

		// Treated as the card's top-left corner: the hover box runs right by the texture width and
		// down by its height.
		m_ScreenPos = m_Trans.parent.transform.localPosition;
	}

	// Update is called once per frame
	void Update()
	{
		if ( m_bStartScratch && IsMouseHover() ) 
			StartScratch();	
	}

	bool IsMouseHover()
	{
		Vector3 CursorPos = UICursor.instance.transform.localPosition;
		return CursorPos.x >= m_ScreenPos.x && CursorPos.x <= (m_ScreenPos.x + m_ItemTexture.width) &&
			CursorPos.y >= (m_ScreenPos.y - m_ItemTexture.height) && CursorPos.y <= m_ScreenPos.y;
	}

	void StartScratch()
	{
		// A zero previous point means no stroke has started yet, as after a release, so only the
		// disc is drawn.
		if ( m_PrePos != Vector3.zero )
		{
			float LineWidth = ( UICursor.instance.transform.localPosition - m_PrePos).magnitude;
			OnScratchLine( m_PrePos, LineWidth );
		}
		OnScratch();
	}

	void OnScratchLine( Vector3 StartPos, float LineWidth )
	{
		Color PixelColor;
		Vector2 CenterPos;
		Vector3 CursorPos;

		// The cursor offset is turned into texture coordinates, with y flipped because texture
		// rows count up from the bottom.
		CursorPos.x = Mathf.Abs( StartPos.x - m_ScreenPos.x );
		CursorPos.y = m_ItemTexture.height - Mathf.Abs( StartPos.y - m_ScreenPos.y );
		Vector2 Dir = ( (Vector2)( UICursor.instance.transform.localPosition - StartPos ) ).normalized;
		int TotalWidth = Mathf.RoundToInt( LineWidth );
		for ( int i = 0; i < TotalWidth; ++i )
		{
			// Steps along the stroke one pixel at a time and across it from -size to size-1. With
			// Dir (1,0) and size 20, this clears from 20 rows below the line to 19 above.
			for ( int j = -m_ScratchSize; j < m_ScratchSize; ++j )
			{
				CenterPos.x = CursorPos.x + i * Dir.x - j * Dir.y;
				CenterPos.y = CursorPos.y + i * Dir.y + j * Dir.x;

				if ( CenterPos.x >= 0 && CenterPos.x <= m_ItemTexture.width &&
					CenterPos.y >= 0 && CenterPos.y <= m_ItemTexture.height )
				{
					PixelColor = m_ItemTexture.GetPixel( (int)CenterPos.x, (int)CenterPos.y );
					PixelColor.a = 0f;
					m_ItemTexture.SetPixel( (int)CenterPos.x, (int)CenterPos.y, PixelColor );
				}
			}
		}
		m_ItemTexture.Apply();
	}

	void OnScratch()
	{
		Color PixelColor;
		Vector2 CenterPos;
		Vector3 CursorPos;
		CursorPos = UICursor.instance.transform.localPosition;
		CursorPos.x = Mathf.Abs( CursorPos.x - m_ScreenPos.x );
		CursorPos.y = m_ItemTexture.height - Mathf.Abs( CursorPos.y - m_ScreenPos.y );

		// Negative radii reach the opposite side, so each radius covers a full ring sampled at 360
		// angle values.
		for ( int i = -m_ScratchSize; i < m_ScratchSize; ++i )
		{
			for ( float j = 0; j < 360; ++j )
			{
				CenterPos.x = CursorPos.x + i * Mathf.Cos( j );
				CenterPos.y = CursorPos.y + i * Mathf.Sin( j );

				if ( CenterPos.x >= 0 && CenterPos.x <= m_ItemTexture.width &&
					CenterPos.y >= 0 && CenterPos.y <= m_ItemTexture.height )
				{
					PixelColor = m_ItemTexture.GetPixel( (int)CenterPos.x, (int)CenterPos.y );
					PixelColor.a = 0f;
					m_ItemTexture.SetPixel( (int)CenterPos.x, (int)CenterPos.y, PixelColor );
				}
			}
		}
		m_ItemTexture.Apply();

        // The sound plays only when the mouse actually moved this frame.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            m_Game19.PlayerSound(SoundName.Scratch);
	}

	/// <summary>
	/// Clears every pixel, revealing the whole card.
	/// </summary>
	public void AutoScratch()
	{
		for ( int j = 0; j < m_ItemTexture.height; ++j )
		{
			for ( int i = 0; i < m_ItemTexture.width; ++i )
				m_ItemTexture.SetPixel( i, j, Color.clear );
		}
		m_ItemTexture.Apply();
	}

	public void Restore()
	{

		for ( int j = 0; j < m_ItemTexture.height; ++j )
		{
			for ( int i = 0; i < m_ItemTexture.width; ++i )
				m_ItemTexture.SetPixel( i, j, m_OriTexture.GetPixel(i,j) );
		}
		m_ItemTexture.Apply();
	}

	public void SetItemScreenPos( Vector3 Pos )
	{
		m_ScreenPos = Pos;
	}

	public static void SetScratchSize( int Size )
	{
		m_ScratchSize = Size;
	}

	public static void SetDefaultSize()
	{
		m_ScratchSize = DefaultSize;
	}

	public static void SetScratchStatus( bool bScratch )
	{
		m_bStartScratch = bScratch;
	}

	public static bool GetScratchStatus()
	{
		return m_bStartScratch;
	}

	public static void ResetPrePos()
	{
		m_PrePos = Vector3.zero;
	}

	public static void SetPrePos( Vector3 Pos )
	{
		m_PrePos = Pos;
	}
}
}
