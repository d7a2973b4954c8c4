/*
 * Drives a horizontal strip of numbered items in which one item is highlighted and the strip
 * settles with that item in a centre slot. LoadLineItems builds the items from the first child of
 * Line, and Init, which reads those items, lays out inLine visible slots between the Left and
 * Right markers and highlights the start item. Update, while not stopped or paused, makes Line
 * follow a drag within end limits, eases Line toward moveTarget and hides items outside the
 * visible range. The selection methods swap the highlight between the F1 and F2 looks and set
 * moveTarget.
 */
using UnityEngine;

public class NavBar : MonoBehaviour
{
	private void Awake()
	{
		// The item count depends on the app type; LoadLineItems later copies it into NumAll.
		if (AppSettings.Instance.appInfo.ActiveAppType == MageAppType.Lite)
		{
			this.ItemsInNavBar = this.ItemsInNavBarLiteVersion;
		}
		else
		{
			this.ItemsInNavBar = this.ItemsInNavBarFullVersion;
		}
	}

	private void Start()
	{
		// The bar stays inert, with Update and the public handlers returning early, until Init
		// clears isStop.
		this.isStop = true;
		this._camera = Camera.main;
		// Inspector references win; only missing ones are looked up as children by name, and a
		// failed lookup only logs, leaving the field null.
		if (null == this.Line)
		{
			this.Line = this.gameObject.FindChild("Line");
			if (null == this.Line)
			{
				Debug.LogError("Cant find 'Line' !");
			}
		}
		if (null == this.Left)
		{
			this.Left = this.gameObject.FindChild("Left");
			if (null == this.Left)
			{
				Debug.LogError("Cant find 'Left' !");
			}
		}
		if (null == this.Right)
		{
			this.Right = this.gameObject.FindChild("Right");
			if (null == this.Right)
			{
				Debug.LogError("Cant find 'Right' !");
			}
		}
		// BarPos keeps the bar's starting position; later layout copies its y and z for Line, the
		// markers and the items.
		this.BarPos = base.transform.position;
	}

	/// <summary>
	/// Takes a 1-based start item; needs LoadLineItems first, since it uses NumAll, allItem and
	/// F2_mat.
	/// </summary>
	private void Init(int _selected)
	{
		if (3 > this.inLine)
		{
			this.inLine = 3;
		}
		// A too-short item list is only logged; layout carries on.
		if (this.NumAll < this.inLine)
		{
			Debug.LogError(" No items in Line !");
		}
		// CenterItm must lie strictly between 1 and inLine - 1, otherwise it falls back to inLine
		// / 2; e.g. inLine 7 gives 3.
		if (this.CenterItm >= this.inLine - 1 || this.CenterItm <= 1)
		{
			this.CenterItm = this.inLine / 2;
		}
		// An out-of-range start falls back to index inLine / 2.
		this.Selected = _selected - 1;
		if (this.Selected < 0 || this.Selected >= this.NumAll)
		{
			this.Selected = this.inLine / 2;
			Debug.Log("start selected is not correct ! (change to " + this.Selected + ")");
		}
		this.SelectedItem = this.Selected + 1;
		this.setLeftRightPos();
		GameObject firstItem = this.Line.transform.GetChild(0).gameObject;
		// When the Left marker is narrower than an item, iPhoneOffset widens the span on both
		// sides; e.g. leftWidth 40 and itemWidth 100 give 15.5 + 30 = 45.5. Otherwise it keeps its
		// prior value.
		float leftWidth = this.Left.GetComponent<Renderer>().bounds.size.x * this.Left.transform.lossyScale.x;
		float itemWidth = firstItem.GetComponent<Renderer>().bounds.size.x * firstItem.transform.lossyScale.x;
		if (leftWidth < itemWidth)
		{
			this.iPhoneOffset = 15.5f + (itemWidth - leftWidth) / 2f;
		}
		this.LeftPosX = this.Left.transform.position.x - this.iPhoneOffset;
		this.RightPosX = this.Right.transform.position.x + this.iPhoneOffset;
		this.Distance = this.RightPosX - this.LeftPosX;
		// inLine + 1 steps span the distance, so slot k sits at LeftPosX + k * Step for k from 1
		// to inLine; e.g. a span of 800 with inLine 7 gives Step 100.
		this.Step = this.Distance / (this.inLine + 1);
		this.Dirrection = 0f;
		this.setColliderSizeX();
		// Line must sit at LeftPosX + Step before reposition, which places items in world space
		// assuming that position, so the items keep Step spacing relative to Line.
		this.tempV3 = this.BarPos;
		this.tempV3.x = this.LeftPosX + this.Step;
		this.Line.transform.position = this.tempV3;
		this.reposition();
		this.isMove = false;
		this.isHide = false;
		this.isPause = false;
		this.isStop = false;
		this.allItem[this.Selected].GetComponent<Renderer>().material = this.F2_mat;
		this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F2_mesh;
	}

	private void Update()
	{
		if (this.isStop)
		{
			return;
		}
		// Edges are recomputed every frame from the markers, so a moved bar keeps correct limits.
		this.LeftPosX = this.Left.transform.position.x - this.iPhoneOffset;
		this.RightPosX = this.Right.transform.position.x + this.iPhoneOffset;
		this.tempV3 = this.Line.transform.position;
		if (!this.isPause)
		{
			if (this.isDrag)
			{
				Vector3 pointer = this._camera.ScreenToWorldPoint(InputMT.mousePosition);
				// Leaving a band from 85 below to 100 above the Line's y ends the drag as if
				// released and notifies the FSM.
				if (pointer.y > this.Line.transform.position.y + 100f || pointer.y < this.Line.transform.position.y - 85f)
				{
					this.DragOff();
					base.transform.GetComponent<PlayMakerFSM>().SendEvent("DragOff");
					Debug.Log("Close ( out Y )");
				}
				else
				{
					// lastDirrection keeps the sign of the last horizontal pointer movement; a
					// still pointer leaves it unchanged, and DragOff uses it to pick the snap
					// side.
					if (pointer.x < this.MouseX)
					{
						this.lastDirrection = -1f;
					}
					if (pointer.x > this.MouseX)
					{
						this.lastDirrection = 1f;
					}
					this.MouseX = pointer.x;
					// Line x is held between LeftPosX + Step, first item in the first slot, and
					// LeftPosX - (NumAll - inLine - 1) * Step, last item in the last slot; e.g.
					// LeftPosX -400, Step 100, 33 items and 7 slots give -300 and -2900.
					if (this.MouseX - this.draggOffset < this.LeftPosX + this.Step && this.MouseX - this.draggOffset > this.LeftPosX - (this.NumAll - this.inLine - 1) * this.Step)
					{
						this.tempV3.x = this.MouseX - this.draggOffset;
						this.Line.transform.position = this.tempV3;
					}
					else if (this.MouseX - this.draggOffset >= this.LeftPosX + this.Step)
					{
						// At a limit draggOffset is re-based to the pointer, so reversing the drag
						// moves the strip at once.
						this.draggOffset = this.MouseX - this.tempV3.x;
						this.tempV3.x = this.LeftPosX + this.Step;
						this.Line.transform.position = this.tempV3;
					}
					else
					{
						this.draggOffset = this.MouseX - this.tempV3.x;
						this.tempV3.x = this.LeftPosX - (this.NumAll - this.inLine - 1) * this.Step;
						this.Line.transform.position = this.tempV3;
					}
				}
			}
			if (this.isMove && this.lastDirrection != 0f)
			{
				this.tempV3 = this.Line.transform.position;
				if (this.lastDirrection < 0f && this.tempV3.x - 2f > this.LeftPosX + this.Step - (this.NumAll - this.inLine) * this.Step)
				{
					if (this.tempV3.x > this.moveTarget)
					{
						this.tempV3.x = this.LeftPosX - this.Step * (this.NumAll - this.inLine);
						// Line heads toward the far end but stops once it passes moveTarget; speed
						// MoveSpeed plus twice the remaining distance eases it down near the
						// target.
						this.Line.transform.position = Vector3.MoveTowards(this.Line.transform.position, this.tempV3, (this.MoveSpeed + 2f * (this.Line.transform.position.x - this.moveTarget)) * Time.deltaTime);
					}
					else
					{
						this.tempV3.x = this.moveTarget;
						this.Line.transform.position = this.tempV3;
						this.lastDirrection = 0f;
						this.isMove = false;
						this.isHide = false;
					}
				}
				else if (this.lastDirrection > 0f && this.tempV3.x < this.LeftPosX + this.Step)
				{
					if (this.tempV3.x < this.moveTarget)
					{
						this.tempV3.x = this.LeftPosX + this.Step;
						this.Line.transform.position = Vector3.MoveTowards(this.Line.transform.position, this.tempV3, (this.MoveSpeed + 2f * (this.moveTarget - this.Line.transform.position.x)) * Time.deltaTime);
					}
					else
					{
						this.tempV3.x = this.moveTarget;
						this.Line.transform.position = this.tempV3;
						this.lastDirrection = 0f;
						this.isMove = false;
						this.isHide = false;
					}
				}
				else
				{
					// Line is already at or past a limit: if moveTarget lies beyond that limit
					// Line snaps to it, otherwise it stays; either way the move ends.
					if (this.moveTarget > this.LeftPosX + this.Step)
					{
						this.tempV3.x = this.LeftPosX + this.Step;
						this.Line.transform.position = this.tempV3;
					}
					else if (this.moveTarget < this.LeftPosX + 1f - (this.NumAll - this.inLine - 1) * this.Step)
					{
						this.tempV3.x = this.LeftPosX + 1f - (this.NumAll - this.inLine - 1) * this.Step;
						this.Line.transform.position = this.tempV3;
					}
					this.lastDirrection = 0f;
					this.isMove = false;
					this.isHide = false;
				}
			}
			// isHide stays on while dragging or moving and shows only items strictly inside the
			// edges; it turns off when a move settles.
			if (this.isHide)
			{
				for (int i = 0; i < this.NumAll; i++)
				{
					Transform transform = this.allItem[i].transform;
					if (transform.position.x > this.RightPosX || transform.position.x < this.LeftPosX)
					{
						transform.gameObject.SetActive(false);
					}
					else
					{
						transform.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Places the markers at the screen's left and right edges in world space, offset by each
	/// marker's bounds.max.x times its scale and by the bar's x, at a z 10 below the bar. Needs
	/// _camera from Start.
	/// </summary>
	private void setLeftRightPos()
	{
		this.LeftPosX = this._camera.ScreenToWorldPoint(new Vector2(0f, 0f)).x + this.Left.GetComponent<Renderer>().bounds.max.x * this.Left.transform.lossyScale.x + base.transform.position.x;
		this.RightPosX = this._camera.ScreenToWorldPoint(new Vector2(Screen.width, 0f)).x + this.Right.GetComponent<Renderer>().bounds.max.x * this.Right.transform.lossyScale.x + base.transform.position.x;
		this.tempV3 = this.BarPos;
		this.tempV3.x = this.LeftPosX;
		this.tempV3.z = this.tempV3.z - 10f;
		this.Left.transform.position = this.tempV3;
		this.tempV3.x = this.RightPosX;
		this.Right.transform.position = this.tempV3;
	}

	/// <summary>
	/// Item 1 is the first child of Line and keeps its own art; items 2 to NumAll are clones named
	/// by their number whose first child gets the material and mesh loaded under that number, a
	/// missing one being logged and left null. F1 is item 1's own root look, F2 the highlight
	/// loaded from Fon2.
	/// </summary>
	public void LoadLineItems()
	{
		this.NumAll = this.ItemsInNavBar;
		this.allItem = new Transform[this.NumAll];
		GameObject firstItem = this.Line.transform.GetChild(0).gameObject;
		Vector3 position = firstItem.transform.position;
		Quaternion rotation = firstItem.transform.rotation;
		this.allItem[0] = firstItem.transform;
		for (int i = 2; i <= this.NumAll; i++)
		{
			GameObject item = (GameObject)UnityEngine.Object.Instantiate(firstItem, position, rotation);
			item.transform.parent = this.Line.transform;
			item.name = string.Empty + i;
			GameObject itemArt = item.transform.GetChild(0).gameObject;
			Material material = Resources.Load<Material>("_NavBar/Materials/" + i);
			if (material == null)
			{
				Debug.LogError("No material for '_NavBar/Materials/" + i + "' ");
			}
			itemArt.GetComponent<Renderer>().material = material;
			Mesh mesh = Resources.Load<Mesh>("_NavBar/Meshes/" + i);
			if (mesh == null)
			{
				Debug.LogError("No mesh for '_NavBar/Meshes/" + i + "' ");
			}
			itemArt.GetComponent<MeshFilter>().mesh = mesh;
			this.allItem[i - 1] = item.transform;
		}
		this.F1_mat = this.allItem[0].GetComponent<Renderer>().material;
		this.F1_mesh = this.allItem[0].transform.GetComponent<MeshFilter>().mesh;
		this.F2_mat = Resources.Load<Material>("_NavBar/Materials/Fon2");
		if (this.F2_mat == null)
		{
			Debug.LogError("No material for '_NavBar/Materials/Fon2");
		}
		this.F2_mesh = Resources.Load<Mesh>("_NavBar/Meshes/Fon2");
		if (this.F2_mesh == null)
		{
			Debug.LogError("No mesh for '_NavBar/Meshes/Fon2");
		}
	}

	/// <summary>
	/// Lays items out Step apart, then places Line by Selected: before CenterItm it shows the
	/// start, from NumAll - (inLine - CenterItm) on it shows the end, and between it centres
	/// Selected. E.g. 33 items, 7 slots, CenterItm 3: indices 3 to 28 are centred.
	/// </summary>
	private void reposition()
	{
		int i = 0;
		this.tempV3 = this.BarPos;
		this.tempV3.x = this.LeftPosX + this.Step;
		for (i = 0; i < this.NumAll; i++)
		{
			this.allItem[i].position = this.tempV3;
			this.tempV3.x = this.tempV3.x + this.Step;
		}
		if (this.Selected < this.CenterItm)
		{
			this.tempV3.x = this.LeftPosX + this.Step;
			this.Line.transform.position = this.tempV3;
		}
		if (this.Selected >= this.CenterItm && this.Selected < this.NumAll - (this.inLine - this.CenterItm))
		{
			this.tempV3.x = this.LeftPosX + (this.CenterItm - this.Selected) * this.Step;
			this.Line.transform.position = this.tempV3;
		}
		else if (this.Selected >= this.NumAll - (this.inLine - this.CenterItm))
		{
			this.tempV3.x = this.LeftPosX - this.Step * (this.NumAll - this.inLine - 1);
			this.Line.transform.position = this.tempV3;
		}
		for (i = 0; i < this.NumAll; i++)
		{
			if (this.allItem[i].position.x > this.RightPosX || this.allItem[i].position.x < this.LeftPosX)
			{
				this.allItem[i].gameObject.SetActive(false);
			}
			else
			{
				this.allItem[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Takes the 1-based item number as a string. A non-number returns silently; a number sends the
	/// FSM click event even if it is then rejected as out of range.
	/// </summary>
	public void SetChooseNewItm(string name)
	{
		if (this.isStop)
		{
			return;
		}
		int item = -111;
		if (int.TryParse(name, out item))
		{
			base.transform.GetComponent<PlayMakerFSM>().SendEvent("click");
		}
		else
		{
			return;
		}
		if (item > 0 && item <= this.NumAll)
		{
			item--;
			// lastDirrection is the sign Line must move: +1 when the item lies left of the centre
			// slot, -1 when right, 0 when exactly on it.
			if (this.allItem[item].position.x == this.LeftPosX + this.Step * this.CenterItm)
			{
				this.lastDirrection = 0f;
			}
			else if (this.allItem[item].position.x < this.LeftPosX + this.Step * this.CenterItm)
			{
				this.lastDirrection = 1f;
			}
			else
			{
				this.lastDirrection = -1f;
			}
			if (this.lastDirrection != 0f)
			{
				this.Dirrection = this.lastDirrection;
			}
			// Comparing with the old selection sets Dirrection to +1 for a lower index and -1 for
			// a higher one; an equal index keeps the earlier value.
			if (item < this.CenterItm || item > item - this.CenterItm)
			{
				if (item < this.Selected)
				{
					this.Dirrection = 1f;
				}
				if (item > this.Selected)
				{
					this.Dirrection = -1f;
				}
			}
			// Line x that puts this item in the centre slot; e.g. LeftPosX 0, Step 100, CenterItm
			// 2, item 5 gives -300.
			this.moveTarget = this.LeftPosX + this.Step * this.CenterItm - item * this.Step;
			this.isMove = true;
			this.isHide = true;
			this.isDrag = false;
			// The old selection gets back the F1 look before Selected changes, then the new one
			// gets F2.
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F1_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F1_mesh;
			this.Selected = item;
			this.SelectedItem = this.Selected + 1;
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F2_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F2_mesh;
		}
		else
		{
			Debug.LogError(" Invalid parameter ! ");
		}
	}

	/// <summary>
	/// Works like SetChooseNewItm but takes the number directly, does not check isStop and sends no
	/// FSM event.
	/// </summary>
	public void SetNewItm(int Num)
	{
		if (Num > 0 && Num <= this.NumAll)
		{
			Num--;
			if (this.allItem[Num].position.x == this.LeftPosX + this.Step * this.CenterItm)
			{
				this.lastDirrection = 0f;
			}
			else if (this.allItem[Num].position.x < this.LeftPosX + this.Step * this.CenterItm)
			{
				this.lastDirrection = 1f;
			}
			else
			{
				this.lastDirrection = -1f;
			}
			if (this.lastDirrection != 0f)
			{
				this.Dirrection = this.lastDirrection;
			}
			if (Num < this.CenterItm || Num > Num - this.CenterItm)
			{
				if (Num < this.Selected)
				{
					this.Dirrection = 1f;
				}
				if (Num > this.Selected)
				{
					this.Dirrection = -1f;
				}
			}
			this.moveTarget = this.LeftPosX + this.Step * this.CenterItm - Num * this.Step;
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F1_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F1_mesh;
			this.isMove = true;
			this.isHide = true;
			this.isDrag = false;
			this.Selected = Num;
			this.SelectedItem = this.Selected + 1;
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F2_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F2_mesh;
		}
		else
		{
			Debug.LogError(" Invalid parameter ! ");
		}
	}

	/// <summary>
	/// Stores the pointer-to-Line offset so the strip does not jump under the pointer, and cancels
	/// any auto-move.
	/// </summary>
	public void DragOn()
	{
		if (this.isStop)
		{
			return;
		}
		this.MouseX = this._camera.ScreenToWorldPoint(InputMT.mousePosition).x;
		this.draggOffset = this._camera.ScreenToWorldPoint(InputMT.mousePosition).x - this.Line.transform.position.x;
		this.isMove = false;
		this.isDrag = true;
		this.isHide = true;
	}

	public void DragOff()
	{
		if (this.isStop)
		{
			return;
		}
		this.isDrag = false;
		this.isMove = true;
		if (this.lastDirrection < 0f)
		{
			// k is how many whole steps Line has scrolled past its start, truncated; leftward
			// targets step k + 1, rightward step k. E.g. LeftPosX -400, Step 100, Line at -550
			// gives k 2, so -600 or -500. With no direction moveTarget keeps its old value.
			this.moveTarget = this.LeftPosX + this.Step - ((int)((this.LeftPosX + this.Step - this.Line.transform.position.x) / this.Step) + 1) * this.Step;
		}
		if (this.lastDirrection > 0f)
		{
			this.moveTarget = this.LeftPosX + this.Step - (int)((this.LeftPosX + this.Step - this.Line.transform.position.x) / this.Step) * this.Step;
		}
	}

	public void PauseOn()
	{
		if (this.isStop)
		{
			return;
		}
		this.isPause = true;
	}

	public void PauseOff()
	{
		if (this.isStop)
		{
			return;
		}
		this.isPause = false;
	}

	/// <summary>
	/// Makes the BoxCollider exactly as wide as the visible slots; needs Step, so it runs after
	/// Init sets it.
	/// </summary>
	private void setColliderSizeX()
	{
		Vector3 size = base.gameObject.GetComponent<BoxCollider>().size;
		size.x = this.inLine * this.Step;
		base.gameObject.GetComponent<BoxCollider>().size = size;
	}

	/// <summary>
	/// Moves the selection one index lower, staying at index 0, then sets moveTarget to centre the
	/// selection either way.
	/// </summary>
	public void StepToLeft()
	{
		if (this.isStop)
		{
			return;
		}
		if (this.Selected - 1 >= 0)
		{
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F1_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F1_mesh;
			this.Selected--;
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F2_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F2_mesh;
		}
		if (this.allItem[this.Selected].position.x == this.LeftPosX + this.Step * this.CenterItm)
		{
			this.lastDirrection = 0f;
		}
		else if (this.allItem[this.Selected].position.x < this.LeftPosX + this.Step * this.CenterItm)
		{
			this.lastDirrection = 1f;
		}
		else
		{
			this.lastDirrection = -1f;
		}
		this.Dirrection = 1f;
		this.moveTarget = this.LeftPosX + this.Step * this.CenterItm - this.Selected * this.Step;
		this.isMove = true;
		this.isHide = true;
		this.isDrag = false;
		this.SelectedItem = this.Selected + 1;
	}

	/// <summary>
	/// Moves the selection one index higher, staying at the last index, then centres it the same
	/// way.
	/// </summary>
	public void StepToRight()
	{
		if (this.isStop)
		{
			return;
		}
		if (this.Selected + 1 < this.NumAll)
		{
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F1_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F1_mesh;
			this.Selected++;
			this.allItem[this.Selected].GetComponent<Renderer>().material = this.F2_mat;
			this.allItem[this.Selected].GetComponent<MeshFilter>().mesh = this.F2_mesh;
		}
		if (this.allItem[this.Selected].position.x == this.LeftPosX + this.Step * this.CenterItm)
		{
			this.lastDirrection = 0f;
		}
		else if (this.allItem[this.Selected].position.x < this.LeftPosX + this.Step * this.CenterItm)
		{
			this.lastDirrection = 1f;
		}
		else
		{
			this.lastDirrection = -1f;
		}
		this.Dirrection = -1f;
		this.moveTarget = this.LeftPosX + this.Step * this.CenterItm - this.Selected * this.Step;
		this.isMove = true;
		this.isHide = true;
		this.isDrag = false;
		this.SelectedItem = this.Selected + 1;
	}

	/// <summary>
	/// Stop only sets isStop; the motion flags stay, so Play resumes a move in progress.
	/// </summary>
	public void Stop()
	{
		this.isStop = true;
	}

	public void Play()
	{
		this.isStop = false;
	}

	public int ItemsInNavBarFullVersion = 33;

	public int ItemsInNavBarLiteVersion = 7;

	public GameObject Line;

	public GameObject Left;

	public GameObject Right;

	public int inLine;

	/// <summary>
	/// Slot, counted from 1 at the left edge, where the selected item settles.
	/// </summary>
	public int CenterItm;

	private Camera _camera;

	private int ItemsInNavBar;

	private float LeftPosX;

	private float RightPosX;

	private Vector3 BarPos;

	private float Distance;

	private float Step;

	private int NumAll;

	private Vector3 tempV3;

	/// <summary>
	/// 0-based index into allItem of the highlighted item; SelectedItem is its 1-based copy.
	/// </summary>
	private int Selected;

	public float MoveSpeed;

	public int SelectedItem;

	public float Dirrection;

	private float iPhoneOffset;

	private bool isMove;

	private bool isDrag;

	private bool isHide;

	private bool isPause;

	private bool isStop;

	private float lastDirrection;

	private float moveSpeedBoost;

	private float draggOffset;

	private float MouseX;

	/// <summary>
	/// Line x at which an auto-move settles.
	/// </summary>
	private float moveTarget;

	private Transform[] allItem;

	private Material F1_mat;

	private Mesh F1_mesh;

	private Material F2_mat;

	private Mesh F2_mesh;

	private Vector3 mosePosition;
}
