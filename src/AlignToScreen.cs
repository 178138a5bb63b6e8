using UnityEngine;

/// <summary>
/// Helping GUI element placement.
/// </summary>
public class AlignToScreen : MonoBehaviour {
	public enum EMonoMessages {
		START,
		ON_ENABLED
	}	
	
	/// <summary>
	/// When to _calculate object's new position and scale.
	/// </summary>
	public EMonoMessages 	_WhenToAlign;
	
	/// <summary>
	/// Reference camera used to _calculate object's new position and scale.
	/// </summary>
	public Camera 			_ReferenceCamera;

	/// <summary>
	/// Normalized coordinates. Units: display's width and height (0-1) and distance (-inf - +inf).
	/// </summary>
	public Vector3 			_Coordinates;

	/// <summary>
	/// Message broadcast to the object's scripts once it has been aligned.
	/// Other scripts can wait for this message before executing any code.
	/// </summary>
	public string			_BroadcastMessage;


	/// <summary>
	/// The screen size small. Below this size there won't be any scalling.
	/// </summary>
	public float			_SmallScreenSize = 4f;
	
	/// <summary>
	/// The screen size medium. Below this size object will be scalled by _MediumScreenScale and above by _LargeScreenScale.
	/// </summary>
	public float			_MediumScreenSize = 6.5f;
	
	/// <summary>
	/// Scale by medium screens.
	/// </summary>
	public float 			_MediumScreenScale = 1f;
	
	/// <summary>
	/// Scale by large screens.
	/// </summary>
	public float 			_LargeScreenScale = 1f;
	
	private float 			_ScreenInches = 4f;
	
	private void Start()
	{
		if(_WhenToAlign == EMonoMessages.START)
		{
			print("Aligned during Start: " + gameObject.name);
			
			// A dpi of 0 means the screen size is unknown, so scaling is skipped and only the
			// position is set.
			if(Screen.dpi != 0)
			{
				// The screen diagonal in inches. For example, 1280x800 at 160 dpi gives about 9.4
				// in, which counts as a large screen at the default sizes.
				_ScreenInches 			= Mathf.Sqrt( Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2) )/Screen.dpi;
				GUICtrlAnim	searchCGUIAnim	= transform.GetComponent<GUICtrlAnim>();
				
				if(_ScreenInches > _MediumScreenSize)
				{
					// A GUICtrlAnim on the object takes the scale, so that its animation keeps the
					// new scale.
					if(searchCGUIAnim != null)
						searchCGUIAnim.SetScale( Vector3.one*_LargeScreenScale );
					else
						transform.localScale 		= Vector3.one * _LargeScreenScale;
				}
				else if(_ScreenInches > _SmallScreenSize)
				{
					if(searchCGUIAnim != null)
						searchCGUIAnim.SetScale( Vector3.one*_MediumScreenScale );					
					else
						transform.localScale 		= Vector3.one * _MediumScreenScale;
				}
			}
			
			if(_ReferenceCamera != null)
				transform.position 	= _ReferenceCamera.ScreenToWorldPoint( new Vector3(_Coordinates.x*Screen.width, _Coordinates.y*Screen.height, _Coordinates.z) );
			
			// A null string is not equal to string.Empty, so a null value still reaches
			// BroadcastMessage.
			if(_BroadcastMessage != string.Empty)
				gameObject.BroadcastMessage(_BroadcastMessage,SendMessageOptions.DontRequireReceiver);
		}	
	}
	
	private void OnEnable()
	{
		// Same steps as in Start, but they run each time the object is enabled.
		if(_WhenToAlign == EMonoMessages.ON_ENABLED)
		{
			print("Aligned during OnEnabled: " + gameObject.name);			
			
			if(Screen.dpi != 0)
			{
				_ScreenInches 			= Mathf.Sqrt( Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2) )/Screen.dpi;
				GUICtrlAnim	searchCGUIAnim		= transform.GetComponent<GUICtrlAnim>();
				
				if(_ScreenInches > _MediumScreenSize)
				{
					if(searchCGUIAnim != null)
						searchCGUIAnim.SetScale( Vector3.one*_LargeScreenScale );
					else
						transform.localScale 		= Vector3.one * _LargeScreenScale;
				}
				else if(_ScreenInches > _SmallScreenSize)
				{
					if(searchCGUIAnim != null)
						searchCGUIAnim.SetScale( Vector3.one*_MediumScreenScale );
					else
						transform.localScale 		= Vector3.one * _MediumScreenScale;
				}
			}
			
			if(_ReferenceCamera != null)
				transform.position 	= _ReferenceCamera.ScreenToWorldPoint( new Vector3(_Coordinates.x*Screen.width, _Coordinates.y*Screen.height, _Coordinates.z) );
			
			if(_BroadcastMessage != string.Empty)
				gameObject.BroadcastMessage(_BroadcastMessage,SendMessageOptions.DontRequireReceiver);
		}		
	}
}
