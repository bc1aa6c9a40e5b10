/*
 * Blocks touches outside a hole by ringing it with four BoxColliders on this object, reading the
 * hole's x and y as its center.
 */
using UnityEngine;

// 未タッチの領域をタッチフリーズ
public class TutorialCollider : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	// 4角形のコライダーを設定します 
	public void SetCollider(Rect hole)
	{
		float w,h;
		BoxCollider top =  this.gameObject.AddComponent<BoxCollider> ();
		BoxCollider bottom =  this.gameObject.AddComponent<BoxCollider> ();
		BoxCollider left =  this.gameObject.AddComponent<BoxCollider> ();
		BoxCollider right =  this.gameObject.AddComponent<BoxCollider> ();

		// ホールの座標補正
		float x = hole.x - (hole.width/2);
		float y = hole.y - (hole.height/2);
		float hw = hole.y + (hole.height/2); // 上端
		float hh = hole.x + (hole.width/2); // 右端

		// 上
		w = 1334;
		// Top box spans from the hole's top edge to y=850; hole (0,0,100,100) gives hw=50, h=800,
		// center y=450.
		h = 850 - hw;
		top.center = new Vector3 ((1334-w)/2,hw+(h/2));
		top.size = new Vector3 (w,h);

		// 下
		w = 1334;
		// Bottom, left and right boxes likewise reach y=-850, x=-667 and x=667.
		h = 1700 - (850-y);
		bottom.center = new Vector3 ((1334-w)/2,y-(h/2));
		bottom.size = new Vector3 (w,h);

		// 左
		w = 1334 - (667-x);
		h = 850*2;
		left.center = new Vector3 (x-(w/2),(1700-h)/2);
		left.size = new Vector3 (w,h);

		// 右
		w = (667-hh);
		h = 850*2;
		right.center = new Vector3 (hh+(w/2),(1700-h)/2);
		right.size = new Vector3 (w,h);
	}
}
