/*
 * Drives gaze selection by casting a ray forward from this object, up to 100 units against mask,
 * each frame. While the ray hits a CoreAction, Look is sent every frame and a dwell timer grows.
 * After 2 seconds Action fires and the timer restarts, so a held gaze repeats Action every 2
 * seconds. Losing the target sends LookLost and resets the timer, and CircUpdate shows the timer
 * on the progress image or, without one, on circ.
 */
using UnityEngine;
public class ButtonFinder : MonoBehaviour {
    public CirceleControll circ;
    [SerializeField]
    Color start;
    [SerializeField]
    Color end;
    public UnityEngine.UI.Image progress;
    public LayerMask mask;
    RaycastHit hit;
    CoreAction _tempAction;
    float _time;
    float time = 2f;
    bool isLook()
    {
        if (Physics.Raycast(transform.position, transform.forward, out hit, 100, mask)
            && hit.collider.gameObject.GetComponent<CoreAction>())
        {
            // Gaze moving straight to another target loses the old one and starts the timer anew.
            if (_tempAction && _tempAction.gameObject != hit.collider.gameObject)
            {
                _tempAction.LookLost("Look Lost in: " + gameObject.name + "  -->  " + _tempAction.gameObject.name);
                _time = 0;
            }
            _tempAction = hit.collider.gameObject.GetComponent<CoreAction>();
            return true;
        }
        return false;
    }
    void Update()
    {
        if (isLook())
        {
            _tempAction.Look("Look in: " + gameObject.name + "  -->  " + _tempAction.gameObject.name);
            {
                // Adds the frame time and redraws. The timer usually passes 2 slightly, for
                // example 1.99 plus 0.02 gives 2.01, and the check below catches that.
                if (_time != time)
                {
                    _time += Time.deltaTime;
                    CircUpdate();
                }
                if (_time >= time)
                {
                    _time = 0;
                    CircUpdate();
                    _tempAction.Action("Action in: " + gameObject.name + "  -->  " + _tempAction.gameObject.name);
                }
            }
        }
        else
        {
            if (_tempAction)
            {
                _tempAction.LookLost("Look Lost in: " + gameObject.name + "  -->  " + _tempAction.gameObject.name);
                _tempAction = null;
            }
            {
                _time = 0;
                CircUpdate();
            }
        }
    }
    void CircUpdate()
    {
        if (progress != null)
        {
            // Multiplying by 0.5 maps the 2-second dwell onto 0 to 1, so 1 second gives half fill
            // and a colour halfway from start to end.
            progress.fillAmount = _time * 0.5f;
            progress.material.SetColor("_Color", Color.Lerp(start, end, _time * .5f));
            if (_time == 0)
            {
                progress.fillAmount = 0;
            }
        }

        else
        {
            circ.valueGrab = _time * .5f;
        }
    }
}
