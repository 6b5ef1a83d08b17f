using UnityEngine;

public class PlayerLiquidControl : MonoBehaviour
{
	public bool goLeft = false;
	public bool goRight = false;
	public bool isLiquid = false;
	public bool isSteam = false;
	public float moveForce = 10f;
	public float lerpTime = 0.25f;
	
	public Color liquidColor = new Color(0.2f, 0.5f, 1f);
	public Color liquidMetaColor = new Color(0.2f, 0.5f, 1f, 0.5f);
	public Color steamColor = new Color(0.85f, 0.85f, 0.85f);
	public Color steamMetaColor = new Color(0.85f, 0.85f, 0.85f, 0.5f);
	public static Color defaultColor = Color.white;
	
	private Color fromColor;
	private Color toColor;
	private float fromScale;
	private float toScale;
	private float lerp = 1;
	
	/// <summary>
	/// Pushes the blob each physics step while a direction is set. Left is negative x.
	/// </summary>
	public virtual void FixedUpdate () {
		if (goLeft)
			GetComponent<Rigidbody2D>().AddForce(new Vector2(-moveForce, 0), ForceMode2D.Force);
		if (goRight)
			GetComponent<Rigidbody2D>().AddForce(new Vector2(moveForce, 0), ForceMode2D.Force);
	}
	
	public virtual void StopLeft () {
		if (goLeft)
			StopHorizontal();
	}
	
	public virtual void StopRight () {
		if (goRight)
			StopHorizontal();
	}
	
	private void StopHorizontal () {
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(0, body.velocity.y);
	}
	
	/// <summary>
	/// Starts moving the colour to colorToLerpTo and the features (the first child, the face) to the
	/// scale scaleFeatures over lerpTime seconds.
	/// </summary>
	public virtual void LerpColors (Color colorToLerpTo, int scaleFeatures) {
		fromColor = GetComponent<SpriteRenderer>().color;
		toColor = colorToLerpTo;
		fromScale = transform.GetChild(0).localScale.x;
		toScale = scaleFeatures;
		lerp = 0;
	}
	
	public virtual void Update () {
		if (lerp < 1) 
		{
			lerp += Time.deltaTime / lerpTime;
			GetComponent<SpriteRenderer>().color = Color.Lerp(fromColor, toColor, lerp);
			transform.GetChild(0).localScale = Vector3.one * Mathf.Lerp(fromScale, toScale, lerp);
		}
	}
}
