/*
 * Turns a single-finger touch drag into a one-cell hero step on the grid. Update checks the grid,
 * platform, hero state and stored swipe setting. DetectSwipe then measures the drag from the touch
 * start to the current point and passes the neighbouring cell to the grid state's OnCellClicked.
 * swipeDirection holds the last result statically.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
	public float minSwipeLength;
	public static bool _allowSwipe = true;
	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
	private static SwipeManager _instance;
    
	public enum Swipe
	{
		None, Up, Down, Left, Right
	};

	[Range(0,100)]
	public static Swipe swipeDirection;
	
	public static SwipeManager Instance
	{
		get
		{
			// Looks up a scene object named SwipeManager on first access.
			if (_instance == null)
			{
				_instance = GameObject.Find ("SwipeManager").GetComponent<SwipeManager> ();
			}
	
			return _instance;
		}
	}

	void Update()
	{
		if(CellGrid.Instance.NotTransitioning())
		{
			if(string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.swipe)))
			{
				Debug.Log("Swipe disabled");
			}
			
			if(PlatformCheck.Instance.CurrentPlatform.Equals(PlatformCheck.Platform.Touch)
			   && CellGrid.Instance.Hero.State.Equals(MyHero.States.Move)
			   && !CellGrid.Instance.Hero.State.Equals(MyHero.States.Heal)
			   && !string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.swipe))
			   && bool.Parse(DataManager.GetString(DataManager.Settings.swipe))
			   && !CellGrid.Instance.Hero.isMoving)
			{
				DetectSwipe ();
			}
		}
	}

	bool _onTouch = false;

	public void DetectSwipe()
	{
		if(Input.touches.Length == 1)
		{
			if(!_onTouch)
			{
				_onTouch = true;
			}

			if(_allowSwipe)
			{
				Touch touch1 = Input.GetTouch(0);
				Vector2 dir = Vector2.zero;
				
				if (touch1.phase == TouchPhase.Began)
				{
					// save began touch 2d point
					firstPressPos = new Vector2(touch1.position.x, touch1.position.y);
				}
				
				if (touch1.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Canceled
				    || touch1.phase == TouchPhase.Moved)
				{
					// save ended touch 2d point
					secondPressPos = new Vector2(touch1.position.x, touch1.position.y);
					
					// create vector from the two points
					currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
				}
				
				// Drags shorter than minSwipeLength report None and move nothing.
				if(currentSwipe.magnitude < minSwipeLength)
				{
					swipeDirection = Swipe.None;
					return;
				}
				
				currentSwipe.Normalize();
				
				// Directions map by diagonal quadrant: a drag of (-30, 40) is up-left and counts
				// as Left, while down-right is Right, down-left is Down and up-right is Up.
				if(currentSwipe.y > 0 && currentSwipe.x < 0)
				{
					swipeDirection = Swipe.Left;
					dir = Vector2.left;
				}
				else if(currentSwipe.y < 0 && currentSwipe.x > 0)
				{
					swipeDirection = Swipe.Right;
					dir = Vector2.right;
				}
				else if(currentSwipe.x < 0 && currentSwipe.y < 0)
				{
					swipeDirection = Swipe.Down;
					dir = Vector2.down;
				}
				else if(currentSwipe.x > 0 && currentSwipe.y > 0)
				{
					swipeDirection = Swipe.Up;
					dir = Vector2.up;
				}

                // The target is the cell whose offset coordinate equals the hero's plus dir; when
                // the drag lies exactly on an axis, no branch matches and dir stays zero.
                CellGrid.Instance.CellGridState.OnCellClicked(CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + dir)));
            }
		}
	}
}
