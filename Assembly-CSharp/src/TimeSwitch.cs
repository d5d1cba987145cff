/*
 * Flip-book animation that shows one object of a list at a time. Update advances to the next
 * object every interval seconds, and each enable restarts at the first object.
 */
using UnityEngine;

public class TimeSwitch : MonoBehaviour {

    public float interval = 0.1f;
    public bool loop = false;
    public GameObject[] objects;

    private float _timer;
    private int _frame;

    // Use this for initialization
    public void OnEnable () {
        _timer = 0;
        _frame = 0;
        SwitchOn(_frame);
    }

    public void Update()
    {
        _timer += Time.deltaTime;

        if(_timer >= interval)
        {
            _timer = 0;
            // Without loop the frame keeps rising past the last index, and SwitchOn then matches
            // no object, so all of them stay off. For example, with 3 objects the third tick sets
            // frame 3 and hides them all.
            if (_frame == objects.Length - 1 && loop)
            {
                _frame = 0;
                SwitchOn(_frame);
            }
            else
            {
                _frame++;
                SwitchOn(_frame);
            }
        }
    }

    public void SwitchOn(int idx)
    {
        int i = 0;
        while (i < objects.Length)
        {
            if(objects[i] != null)
            {
                objects[i].SetActive(i == idx);
            }
            i++;
        }
    }

    public void AllSwitchOff()
    {
        int i = 0;
        while (i < objects.Length)
        {
            if (objects[i] != null)
            {
                objects[i].SetActive(false);
            }
            i++;
        }
    }
}
