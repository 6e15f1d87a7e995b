/*
 * Keeps the suit-change button's look in step with its active flag: the main sprite, the sprite of
 * the child "Image", and that child's position and scale. The setter forces a notification, so
 * assigning an unchanged value still reapplies the look.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class ChangeSuitButton : MonoBehaviour {

	public Sprite activeMainSprite;
	public Sprite notActiveMainSprite;

	public Sprite activeIconSprite;
	public Sprite notActiveIconSprite;

	private ReactiveProperty<bool> isActive = new ReactiveProperty<bool> (true);

	public bool IsActive
	{
		get{ return isActive.Value; }
		set{ isActive.SetValueAndForceNotify (value); }
	}

	// Use this for initialization
	void Start () {
		isActive.Subscribe (b => {
			GetComponent<Image> ().sprite = b ? activeMainSprite : notActiveMainSprite;
			Transform iconTransform = transform.FindChild ("Image");
			iconTransform.GetComponent<Image> ().sprite = b ? activeIconSprite : notActiveIconSprite;
			// Active shifts the icon left at near full size. Inactive raises it and shrinks it to
			// 0.7.
			iconTransform.localPosition = b ? new Vector3 (-13.5f, 0f, 0f) : new Vector3 (0f, 13f, 0f);
			iconTransform.localScale =  b ? new Vector3 (0.94f, 0.94f, 0.94f) : new Vector3 (0.7f, 0.7f, 0.7f);
		});
	}

}
