/*
 * Draws a square mesh with the FieldSpot shader that follows a target transform and fades in and
 * out. Start builds the mesh and a private material. The view setter sets the fade target, and
 * LateUpdate turns the renderer off once a fade-out ends. OnWillRenderObject passes the target's
 * position, the spot radius, the fade alpha and the screen scale to the material each time it is
 * drawn.
 */
using UnityEngine;
using System;
using System.Linq;
using GameUtility = GameBattle.GameUtility;

/// <summary>
/// バトルフィールド上に出現するマーカー
/// </summary>
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class BattleFieldSpot : MonoBehaviour {
	const float InvScreenHeight = 0.0007496252f;
	Mesh mesh = null;
	Material mat = null;
	MeshRenderer mr = null;
	GameUtility.PropertyID lengthID = new GameUtility.PropertyID("Length");
	GameUtility.PropertyID positionID = new GameUtility.PropertyID("Position");
	GameUtility.PropertyID alphaID = new GameUtility.PropertyID("Alpha");
	GameUtility.PropertyID spotID = new GameUtility.PropertyID("Spot");
	GameUtility.PropertyID scaleID = new GameUtility.PropertyID("UVScale");
	GameUtility.CLerp alpha = new GameUtility.CLerp(0.4f);
	bool lastView = false;
	int queue = 3000;
	float screenScale = 1f;

	public float length = 0;
	public Transform target = null;
	public float spot = 20f;

	public bool view {
		get {
			return this.lastView;
		}
		set {
			if (lastView == value) return;
			// Showing turns the renderer on at once so the fade-in is visible; hiding leaves it on
			// until LateUpdate sees the fade end.
			this.alpha.next = (this.lastView = value) ? 1f : 0;
			if (value && this.mr) {
				this.mr.enabled = true;
			}
		}
	}
	public int renderQueue {
		get {
			return this.queue;
		}
		set {
			// The value is stored as well, so a queue set before Start is applied when the
			// material is created.
			if (this.mat) this.mat.renderQueue = value;
			this.queue = value;
		}
	}

	void Awake() {
		this.alpha.easing = GameUtility.EaseOutCubic;
		this.alpha.start = 0f;
	}
	void Start() {
		// A screen taller in proportion than the virtual screen enlarges the mesh by the ratio sh
		// / vh; a wider one keeps scale 1.
		var sh = (float)Screen.height / Screen.width;
		var vh = SystemConfig.virtualScreenHeight / SystemConfig.virtualScreenWidth;
		this.screenScale = Mathf.Max(1f, sh / vh);
		GetComponent<MeshFilter>().sharedMesh = this.mesh = new Mesh();
		this.mr = GetComponent<MeshRenderer>();
		this.mr.sharedMaterial = this.mat = new Material(Shader.Find("Hidden/NT/Unlit/FieldSpot"));
		this.mr.enabled = this.lastView;
		{
			// 頂点生成
			var vec2s = Enumerable.Range(0, 4).Select(i => new Vector2(i % 2 - 0.5f, i / 2 - 0.5f)).ToArray();
			this.mesh.vertices = vec2s.Select(v => (Vector3)v * (SystemConfig.virtualScreenHeight * this.screenScale)).ToArray();
			this.mesh.uv = vec2s;
			// 三角形
			this.mesh.triangles = new int[6] { 0, 1, 3, 3, 2, 0 };
			// マテリアル
			this.mat.mainTexture = Texture2D.whiteTexture;
			this.mat.renderQueue = this.queue;
		}
	}
	void LateUpdate() {
		if (this.alpha.isEnd) return;
		this.alpha.time = 1f;
		// Once the fade finishes, the renderer follows lastView, so a spot that has faded out
		// stops drawing.
		if (this.alpha.isEnd) {
			this.mr.enabled = this.lastView;
		}
	}
	void OnDestroy() {
		// The material was created in Start for this spot alone, so it is destroyed here.
		if (this.mr) this.mr.sharedMaterial = null;
		if (this.mat) Destroy(this.mat);
		this.target = null;
		this.mat = null;
		this.mr = null;
	}
	void OnWillRenderObject() {
		if (!this.mat || !this.target) return;
		// The radius is half the length times the target's vertical world scale; both it and spot
		// are passed to the shader squared.
		var spot_ = this.length * this.target.lossyScale.y * 0.5f;
		this.mat.SetVector(this.positionID, this.target.position * 0.5f);
		this.mat.SetFloat(this.lengthID, spot_ * spot_);
		this.mat.SetFloat(this.alphaID, this.alpha);
		this.mat.SetFloat(this.spotID, this.spot * this.spot);
		this.mat.SetFloat(this.scaleID, this.screenScale);
	}
}
