/*
 * Static helpers that position, size and rotate NGUI widgets through their local transforms. Every
 * int-returning helper returns 0, so its result carries no information. Most widget helpers do
 * nothing when given null. Angles are in degrees and are normalised into [0, 360). GET_ATLAS
 * remembers its last lookup in static fields shared by every caller.
 */
using UnityEngine;

using Public;

namespace Public
{
public class SPECIAL_DRAW
{
	public static float DISENABLE_ALPHA = 0.001f ;
	public static float ENABLE_ALPHA    = 1.000f ;

	/// <summary>
	/// Adds or subtracts 360 until 0 &lt;= ra &lt; 360, so -30 becomes 330 and 725 becomes 5. The
	/// caller's variable changes too.
	/// </summary>
	public static float FIX_RA(ref float ra)
	{
		while( ra <    0)ra = ra + 360 ;
		while( ra >= 360)ra = ra - 360 ;
		return ra ;
	}

	public static int ROT_2D(ref float x , ref float y , float ra)
	{
		// Same normalisation as FIX_RA, applied only to the local copy.
		for( ; ra <    0 ; ra += 360 ) ;
		for( ; ra >= 360 ; ra -= 360 ) ;

		// Counter-clockwise rotation by ra degrees, so (1, 0) rotated by 90 becomes about (0, 1).
		float rf = 3.1415927f * ra / 180 ;
		float w  = Mathf.Cos(rf) * x - Mathf.Sin(rf) * y ;
		float h  = Mathf.Sin(rf) * x + Mathf.Cos(rf) * y ;
		x = w ;
		y = h ;
		return 0 ;
	}

	public static int SET_XY(UISprite obj_p , float x , float y)
	{
		Vector3 pos ;
		if( obj_p == null    )return 0 ;
		pos = obj_p.transform.localPosition ;
		pos.x = x ;
		pos.y = y ;
		obj_p.transform.localPosition = pos ;
		return 0 ;
	}
	
	public static int SET_XY(UIButton obj_p , float x , float y)
	{
		Vector3 pos ;
		if( obj_p == null    )return 0 ;
		pos = obj_p.transform.localPosition ;
		pos.x = x ;
		pos.y = y ;
		obj_p.transform.localPosition = pos ;
		return 0 ;
	}

	public static int GET_XY(UISprite obj_p , ref float x , ref float y)
	{
		Vector3 pos ;
		// Outputs are zeroed first, so a null widget reports (0, 0).
		x = 0 ;
		y = 0 ;
		if( obj_p == null    )return 0 ;
		pos = obj_p.transform.localPosition ;
		x = pos.x ;
		y = pos.y ;
		return 0 ;
	}
	
	public static int GET_XY(UIButton obj_p , ref float x , ref float y)
	{
		Vector3 pos ;
		x = 0 ;
		y = 0 ;
		if( obj_p == null    )return 0 ;
		pos = obj_p.transform.localPosition ;
		x = pos.x ;
		y = pos.y ;
		return 0 ;
	}
	
	public static int GET_XY(UIWidget obj_p , ref float x , ref float y)
	{
		Vector3 pos ;
		x = 0 ;
		y = 0 ;
		if( obj_p == null    )return 0 ;
		pos = obj_p.transform.localPosition ;
		x = pos.x ;
		y = pos.y ;
		return 0 ;
	}
	
	public static int GET_SIZE(UISprite obj_p , ref float w , ref float h)
	{
		w = 0 ;
		h = 0 ;
		if( obj_p == null    )return 0 ;
		w = obj_p.width  ;
		h = obj_p.height ;
		return 0 ;
	}
	
	public static int SET_SIZE(UISprite obj_p , int w , int h)
	{
		if( obj_p == null    )return 0 ;
		obj_p.width  = w ;
		obj_p.height = h ;
		return 0 ;
	}

	public static int SET_RA(UISprite obj_p , float ra)
	{
		Vector3 ran ;
		if( obj_p == null    )return 0 ;
		// Replaces only the z Euler angle and keeps the x and y rotation.
		ran = obj_p.transform.localEulerAngles ;
		ran.z = ra ;
		obj_p.transform.localEulerAngles = ran ;
		return 0 ;
	}

	/// <summary>
	/// Sets the world z rotation to ra and places the sprite at (obj_x, obj_y) plus the scaled
	/// offset (-cen_x, cen_y) rotated by ra. With unit scale, cen (10, 0) and ra 90, the offset
	/// (-10, 0) becomes about (0, -10). A null sprite throws here.
	/// </summary>
	public static int UISPRITE_ROT(UISprite obj_p , float obj_x , float obj_y , float cen_x , float cen_y , float ra)
	{
		Vector3 ran ;
		Vector3 sca ;
		sca = obj_p.transform.localScale ;
		cen_x *= sca.x ;
		cen_y *= sca.y ;
		ran = obj_p.transform.eulerAngles ;
		ran.z = ra ; 
		obj_p.transform.eulerAngles = ran ;
		cen_x = -cen_x ;
		ROT_2D(ref cen_x , ref cen_y , ran.z) ;
		SET_XY(obj_p , obj_x + cen_x , obj_y + cen_y) ;
		return 0 ;
	}
	
	public static int SNAP(UISprite obj_p)
	{
		if( obj_p == null    )return 0 ;

		UISpriteData s = obj_p.GetAtlasSprite() ;
		if( s != null )
		{
			obj_p.width  = s.width  ;
			obj_p.height = s.height ;
		}
		return 0 ;
	}

	private static string OLD_ATLAS_NAME = string.Empty;
	private static UIAtlas OLD_ATLAS_p = null;
	public static UIAtlas GET_ATLAS(string atlas_name)
	{
		// A cached hit returns without scanning. A name that was not found is stored with a null
		// atlas, so the next call for it scans again.
		if(atlas_name == OLD_ATLAS_NAME && OLD_ATLAS_p != null)	return OLD_ATLAS_p;
		
		UIAtlas[] atlas_ps = Resources.FindObjectsOfTypeAll<UIAtlas>();
		if(atlas_ps.Length > 0)
		{
			for(int i = 0 ;i < atlas_ps.Length ; i++)
			{
				if(atlas_name == atlas_ps[i].name)
				{
					OLD_ATLAS_p = atlas_ps[i];
					OLD_ATLAS_NAME = atlas_name;
					return OLD_ATLAS_p;
				}
			}
		}
		
		OLD_ATLAS_p    = null;
		OLD_ATLAS_NAME = atlas_name;
		return OLD_ATLAS_p;
	}
	
	public static int SNAP_BOX_COLLIDER(UISprite obj_p)
	{
		BoxCollider box = obj_p.GetComponent<BoxCollider>();
		if( box != null)
		{	
			Vector3 center = box.center ;
			// Integer division, so width 101 gives a center x of 50. The box spans from (0, 0) to
			// (width, -height).
			center.x = obj_p.width/2 ;
			center.y = -(obj_p.height/2) ;
			box.center =center ;
			
			Vector3 size = box.size ;
			size.x = obj_p.width  ;
			size.y = obj_p.height ;
			box.size = size ;
		}//if( box != null)
		return 0 ;
	}
	
	public static int SNAP(UISprite obj_p , float sc)
	{
		if( obj_p == null    )return 0 ;
		
		UISpriteData s = obj_p.GetAtlasSprite() ;
		if( s != null )
		{
			// The cast truncates, so width 100 at scale 0.555 gives 55.
			obj_p.width  = (int)(s.width  * sc) ;
			obj_p.height = (int)(s.height * sc) ;
		}
		return 0 ;
	}
	
	public static int SNAP(UISprite obj_p , float sc_x , float sc_y)
	{
		if( obj_p == null    )return 0 ;
		
		UISpriteData s = obj_p.GetAtlasSprite() ;
		if( s != null )
		{
			obj_p.width  = (int)(s.width  * sc_x) ;
			obj_p.height = (int)(s.height * sc_y) ;
		}
		return 0 ;
	}

	public static int X_CLOSE(UISprite left_obj_p , UISprite right_obj_p)
	{
		float left_x = 0 ;
		float left_y = 0 ;
		GET_XY(left_obj_p , ref left_x , ref left_y) ;
		// Puts right_obj_p at the left sprite's x plus its width, on the same y.
		left_x = left_x + left_obj_p.width ;
		// left_y 不變
		SET_XY(right_obj_p , left_x , left_y) ;
		return 0 ;
	}
}//class SPECIAL_DRAW
}
