using UnityEngine;

/// <summary>
/// Base for UI screens; every hook is an empty virtual, so a subclass overrides only the events it
/// handles and the rest do nothing.
/// </summary>
public class CGameScreen : MonoBehaviour {
	public float mfFadeOutTime;
	public float mfFadeInTime;

	public CGameScreen() {
	}

	// Called when the screen is created
	public virtual void Initialise() {
		
	}

	// called when screen is shown
	public virtual void OnEntry() {
		
	}
	
	// called when screen is hidden
	public virtual void OnExit() {
		
	}
	
	// called when item in screen is clicked
	public virtual void OnClick() {
		
	}
	
	// called when mouse hovers over item in screen
	public virtual void OnMouseOver() {
		
	}
	
	// called when mouse no longer hovers over item in screen
	public virtual void OnMouseOut() {
		
	}
	
	// called when mouse button is depressed
	public virtual void OnPress() {
		
	}
	
	// called when mouse is released from depressed state
	public virtual void OnRelease() {
		
	}
	
	// called when item in screen is double clicked
	public virtual void OnDoubleClick() {
		
	}

	public virtual void OnButtonPress() {
		
	}

	/// <summary>
	/// Destroys the whole GameObject at once, not at the end of the frame, so nothing should use
	/// this screen after the call.
	/// </summary>
	public void DestroySelf() {
		DestroyImmediate(gameObject);
	}
}
