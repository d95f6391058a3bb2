/*
 * Draws a four-line crosshair whose gap widens with firing and walking and eases back to
 * defaultDistance, and hides it while the selected weapon is aimed. Update reads the selected
 * weapon from the WeaponManager under the same root and the FPScontroller's movement to compute
 * distance; OnGUI draws it only in third-person camera mode.
 */
using UnityEngine ;

/// <summary>
/// Weapon Crosshair v.1.0. simple crosshair.
/// include two modes: static and dynamic.
/// </summary>

public class WeaponCrosshair : MonoBehaviour {

	
	public float length = 15.0f ; // line lenght
	public float width = 1.0f ; // line width
	public bool dynamicCrosshair = true ; // dynamic crosshair?
	public float crosshairResponce = 60.0f; // responce dynamic crosshair
	public float defaultDistance = 40.0f ; // static crosshair

    public float smooth = 0.3f;

    public Texture2D crosshairTexture ;
	
    private bool crosshair = true ;

    private GUIStyle lineStyle ; 
	private float distance;
	private float currentDistance;

	private FPScontroller motor ;
	private WeaponManager weaponManager ;
	private WeaponScript weaponScript ;
	
	
	void  Awake () {

        lineStyle = new GUIStyle();
        lineStyle.normal.background = crosshairTexture;

		
		motor = transform.root.GetComponent <FPScontroller>();
		
		weaponManager = transform.root.GetComponentInChildren<WeaponManager>();		
		
	}
	
     void Update () {

         // The selected weapon is looked up every frame, before the pause check, so switches are
         // picked up; with nothing selected the previous weaponScript is kept.
         if (weaponManager && weaponManager.SelectedWeapon)
         {

             weaponScript = weaponManager.SelectedWeapon.GetComponent<WeaponScript>();
             
         }
       
         if (Time.timeScale < 0.01f)
         { return; }

		
		if (dynamicCrosshair)
		{
	
		bool buttonDown = CFInput.GetMouseButtonDown(0);
		
		if (weaponScript && (buttonDown || weaponScript.fire))
		{
			
			// Each accepted single-shot click adds crosshairResponce while distance is under four
			// times it; with 60 the gap grows until it reaches 240 or more, at most 299, then
			// eases back. The Lerp factor deltaTime/smooth is about 0.056 per frame at 60 fps with
			// smooth 0.3.
			if (weaponScript.singleFire)
			{
				
				if (buttonDown && weaponScript.canFire && !weaponScript.isReload && !weaponScript.noBullets)
				{
					if(distance < crosshairResponce * 4) {
						
						distance += crosshairResponce;
					}	
				} else {
					distance = Mathf.Lerp(distance, defaultDistance, Time.deltaTime / smooth);
				}
				
				
			} else {
				
				
				// Automatic fire targets a fixed twice crosshairResponce, 120 by default, while
				// bullets remain.
				if (weaponScript.fire && !weaponScript.noBullets )
				{
				currentDistance =    crosshairResponce * 2;
				
				} else  {	
				currentDistance = defaultDistance;
				
				}
				distance = Mathf.Lerp(distance, currentDistance, Time.deltaTime / smooth );
				
			}
			
			
		} else {
			
			// When not shooting, walking targets crosshairResponce plus twice the speed, so 5 m/s
			// gives 70.
			if (motor.Walking )
			{	
			currentDistance = crosshairResponce + motor.movement.velocity.magnitude * 2 ;	
				
			} else  {
			
			currentDistance = defaultDistance ;
			
			}
			
			distance = Mathf.Lerp(distance, currentDistance, Time.deltaTime / smooth ) ;
			
		}
			
		} else {
			
			distance = defaultDistance ;
			
		}
		
		if (weaponScript)
		{
		if (weaponScript.aimed)
		{
			
			crosshair = false;
			
		} else {
			
			crosshair = true;
			
		}
		
		}
	}
	
	
	void  OnGUI () {
        if (VehicleDetector.instance == null)
        { return; }

        if (VehicleDetector.instance.mode == CameraMode.ThirdPerson)
        {
            // Distance is the gap between inner ends of opposite lines: the left line ends at
            // (width - distance)/2 and the right starts at (width + distance)/2. A gap over half
            // the screen height hides the crosshair.
            if (distance <= (Screen.height / 2) && crosshair)
            {
                GUI.Box(new Rect((Screen.width - distance) / 2 - length, (Screen.height - width) / 2, length, width), string.Empty, lineStyle);
                GUI.Box(new Rect((Screen.width + distance) / 2, (Screen.height - width) / 2, length, width), string.Empty, lineStyle);
                GUI.Box(new Rect((Screen.width - width) / 2, (Screen.height - distance) / 2 - length, width, length), string.Empty, lineStyle);
                GUI.Box(new Rect((Screen.width - width) / 2, (Screen.height + distance) / 2, width, length), string.Empty, lineStyle);
                
            }
        }
		
	}
	
	
}
