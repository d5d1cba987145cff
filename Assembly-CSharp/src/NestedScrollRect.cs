/*
 * A ScrollRect that passes a drag to parent handlers when the drag moves mainly along an axis this
 * one does not scroll. OnBeginDrag decides from the first delta, and _routeToParent keeps that
 * choice for OnDrag and OnEndDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class NestedScrollRect : ScrollRect
{
	private bool _routeToParent = false;
	
	public override void OnInitializePotentialDrag(PointerEventData eventData)
	{
		// Direction is not known yet, so both parents and this one are primed.
		this.DoForParents<IInitializePotentialDragHandler>((parent) => { parent.OnInitializePotentialDrag(eventData); });
		base.OnInitializePotentialDrag(eventData);
	}

	public override void OnDrag(PointerEventData eventData)
	{
		if (_routeToParent)
			this.DoForParents<IDragHandler>((parent) => { parent.OnDrag(eventData); });
		else
			base.OnDrag(eventData);
	}
	
	public override void OnBeginDrag(PointerEventData eventData)
	{
        // Equal deltas keep the drag here; a delta of (5,2) on a vertical-only rect goes to
        // parents.
        if (!horizontal && System.Math.Abs(eventData.delta.x) > System.Math.Abs(eventData.delta.y))
            _routeToParent = true;
		else if (!vertical && System.Math.Abs(eventData.delta.x) < System.Math.Abs(eventData.delta.y))
			_routeToParent = true;
		else
        {
            _routeToParent = false;
            base.OnBeginDrag(eventData);
        }

        if (_routeToParent)
            this.DoForParents<IBeginDragHandler>((parent) => { parent.OnBeginDrag(eventData); });
	}
	
	public override void OnEndDrag(PointerEventData eventData)
	{
        if (_routeToParent)
            this.DoForParents<IEndDragHandler>((parent) => { parent.OnEndDrag(eventData); });
        else
            base.OnEndDrag(eventData);

        // Reset so the next drag starts undecided.
        _routeToParent = false;
	}
}
