using UnityEngine;

public class FishSelection : MonoBehaviour {
    public MeshRenderer[] _menus;
    public MeshRenderer[] _boxes;
    public Material _mat;
	
    void Start()
    {
        // Assumes seven entries in _menus and _boxes. Only unlocked animals get an active
        // ExitRaycast on the parent, so only they answer gaze.
        for(int i=0; i<7; i++)
        {
            GameObject menu = _menus[i].transform.parent.gameObject;

            if(GlobalVariance.gvEnableAnimals[i])
            {
                _menus[i].material = _mat;
                _boxes[i].material = _mat;

                menu.GetComponent<ExitRaycast>().enabled = true;
            }
            else
            {
                menu.GetComponent<ExitRaycast>().enabled = false;
            }
        }
    }

    void Update()
    {

    }
}
