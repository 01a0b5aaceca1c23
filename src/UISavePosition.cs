/*
 * Keeps child objects at the same relative spots as the widget is resized. Initialize records the
 * widget size and each child's local position. Whenever the size changes, Update scales each
 * recorded x and y by the ratio of the new size to the recorded one, leaving z unchanged. Until
 * Initialize has run, Update does nothing.
 */
using UnityEngine;

public class UISavePosition : MonoBehaviour
{
    UIWidget                widget;
    Vector2                 initSize = Vector2.one;
    Vector2                 lastSize = Vector2.one;
    Vector3[]               initPoses;
    Transform[]             _childTransforms;
    public Transform[]      childTransforms{ get { return _childTransforms; } }

    public void Initialize()
    {
        widget = GetComponent<UIWidget>();
        initSize = new Vector2(widget.width, widget.height);
        var t = transform;
        var childCount = t.childCount;
        initPoses = new Vector3[childCount];
        _childTransforms = new Transform[childCount];
        for (int i = 0; i < childCount; i++)
        {
            _childTransforms[i] = t.GetChild(i);
            initPoses[i] = _childTransforms[i].localPosition;
        }

    }
	void Update ()
	{
        if (_childTransforms == null || _childTransforms.Length <= 0)
            return;

        Vector2     size = new Vector2(widget.width, widget.height);
        if (size != lastSize)
        {
            // Example: with a recorded size of 200x100 and a new size of 400x100, a child recorded
            // at (30, 20) moves to (60, 20).
            var rate = new Vector2(size.x / initSize.x, size.y / initSize.y);
            for (int i = 0; i < _childTransforms.Length; i++)
            {
                _childTransforms[i].localPosition = new Vector3(initPoses[i].x * rate.x, initPoses[i].y * rate.y, initPoses[i].z);
            }
            lastSize = size;
        }
	}
}
