/*
 * Turns a horizontal mouse swipe into showing or hiding a menu by setting the Animator bool
 * "isCenter". A press counts only while no "MenuButton" object exists, and only if it starts
 * within 40 pixels of the chosen screen edge or the menu is already shown. The release must come
 * before FlickOff runs flickTime seconds after the press. setFlickPosition picks which edge the
 * menu opens from.
 */
using UnityEngine;

[System.Obsolete]
public class TouchScript : MonoBehaviour
{
    [SerializeField]Animator animator;

	/// <summary>
	/// Time window in seconds: if the button is held longer, FlickOff clears isFlick and the
	/// release is ignored.
	/// </summary>
	private float flickTime = 0.3f;
    private FlickPosition flickPosition = FlickPosition.Left;

    private Vector3 touchStartPoint;
    private Vector3 touchEndPoint;
    private bool isFlick = false;
    /// <summary>
    /// Set when a flick opens the menu; while true, a press anywhere may start the closing flick.
    /// </summary>
    private bool isShowMenu = false;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (!isFlickEnable())
            {
                return;
            }
            
            this.touchStartPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
            // Each press starts afresh: the last press's flag and timer are dropped.
            isFlick = false;
            CancelInvoke("FlickOff");

            if (isFlickField() || isShowMenu)
            {
                isFlick = true;
                Invoke("FlickOff", flickTime);
            }
        }

        if (Input.GetKeyUp(KeyCode.Mouse0) && isFlick)
        {
            // Falls back to the Animator on the object named "Container" only when none was
            // assigned, then keeps it for later releases.
            if(animator == null){
                GameObject container = GameObject.Find("Container");
                animator = container.GetComponent<Animator>();
            }

            this.touchEndPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
            float horizontalLength = this.touchEndPoint.x - touchStartPoint.x;
            float verticalLength = this.touchEndPoint.y - touchStartPoint.y;

            // Only mostly horizontal drags count: 50 right and 20 up passes, 10 right and 30 up is
            // ignored, and equal lengths fail.
            if (Mathf.Abs(verticalLength) < Mathf.Abs(horizontalLength))
            {
                // From the left edge a rightward drag opens and a leftward one closes; Right
                // mirrors this. A horizontal change of zero matches neither branch.
                if (flickPosition == FlickPosition.Left)
                {
                    if (horizontalLength > 0)
                    {
                        isShowMenu = true;
                        animator.SetBool("isCenter", true);
                    }
                    
                    if (horizontalLength < 0)
                    {
                        isShowMenu = false;
                        animator.SetBool("isCenter", false);
                    }
                }else if(flickPosition == FlickPosition.Right){
                    if (horizontalLength > 0)
                    {
                        isShowMenu = false;
                        animator.SetBool("isCenter", false);
                    }

                    if (horizontalLength < 0)
                    {
                        isShowMenu = true;
                        animator.SetBool("isCenter", true);
                    }
                }
            }
        }
    }

    void FlickOff()
    {
        isFlick = false;
    }

    bool isFlickField()
    {
        float widthMargin = 40f;
        if(flickPosition == FlickPosition.Left){
            if(touchStartPoint.x <= widthMargin){
                return true;
            }
        }else{
            // Screen x grows rightward from 0, so on a 1080-pixel-wide screen Right needs a start
            // x of at least 1040.
            if(touchStartPoint.x >= Screen.width - widthMargin){
                return true;
            }
        }
        return false;
    }

    bool isFlickEnable(){
        if(GameObject.Find("MenuButton") == null){
            return true;
        }
        return false;
    }

    public void setFlickPosition(FlickPosition pos){
        flickPosition = pos;
    }
}
