/*
 * Stretches a UI line sprite between two world points and loops pointer sprites along it. Init
 * stores the ratio of the sprite's height to its world height once; Show converts both points to
 * UI space, rotates the line and sets its height from that ratio; Update spaces the pointers
 * evenly and wraps them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinePointer : MonoBehaviour
{
	public UISprite line;
	
	public List<UISprite> pointers = new List<UISprite>();
	
	private float durationToEnd = 1;
	private float time = 0;

	private float heightMult = 0;
	
	private bool isInitialized = false;
	
	public void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		if (isInitialized)
			return;
		
		gameObject.SetActive(true);

        Vector3[] wh = line.worldCorners;

         float worldHeight =  Mathf.Abs(wh[0].y - wh[1].y);

         Debug.Log("World height " + worldHeight + " wh[0] " + wh[0] + " wh[1] " + wh[1]);

        heightMult = line.height/ worldHeight;

		isInitialized = true;
	}
	
	public void Show(Vector3 fromWorld, Vector3 toWorld)
	{
		Init();

        Vector3 fromScreen = Camera.main.WorldToScreenPoint(fromWorld);
        Vector3 fromUI = UICamera.mainCamera.ScreenToWorldPoint(fromScreen);

        Vector3 toScreen = Camera.main.WorldToScreenPoint(toWorld);
        Vector3 toUI = UICamera.mainCamera.ScreenToWorldPoint(toScreen);

        fromUI.z  = toUI.z  = line.cachedTransform.position.z;

		//positioning line
        line.cachedTransform.position = fromUI;
		
		// Vector3.Angle is unsigned, so the sign of the x difference picks the side; a target to
		// the right gives a negative, clockwise angle.
		float angle =  - Mathf.Sign(toUI.x - fromUI.x) * Vector3.Angle(toUI - fromUI, Vector3.up);
		
		line.cachedTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        line.height =  Mathf.FloorToInt(heightMult * Vector3.Distance(fromUI, toUI));

        gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Update()
	{
		time += Time.deltaTime;
		
		if (time >= durationToEnd)
			time -= durationToEnd;


        float localPos = Mathf.Lerp(0, line.height, time / durationToEnd);
		
		for (int i = 0; i < pointers.Count; i++)
		{
			UISprite pointer = pointers[i];
			
			Vector3 pos = pointer.cachedTransform.localPosition;

            // Each pointer is offset by i/Count of the height; with height 100 and four pointers
            // at phase 0.5 they sit at 50, 75, 0 and 25.
            pos.y =   Mathf.Repeat(localPos + i * line.height  / pointers.Count, line.height);
			
			pointer.cachedTransform.localPosition = pos;
		}
	}

	
}
