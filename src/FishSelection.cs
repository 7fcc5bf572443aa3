using UnityEngine;

public class FishSelection : MonoBehaviour {
    public MeshRenderer[] _menus;
    public MeshRenderer[] _boxes;
    public Material _mat;
	
    void Start()
    {
        // Assumes an entry in _menus and _boxes for each of the seven openable animals. Only
        // unlocked animals get an active ExitRaycast on the parent, so only they answer gaze.
        for(int i=0; i<AnimalsMenu.__OpenAnimalNum; i++)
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
