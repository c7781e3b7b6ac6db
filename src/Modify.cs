/*
 * Drives a car garage screen where the player picks a car or steps through part variants and
 * unlocks them with a saved balance. Each frame, Update finds the car, wraps its part indices into
 * range, and calls Check, CurrentPartVal and GoCam in that order. Check locks or unlocks the shown
 * variant, and GoCam moves the camera to the point for the chosen category. WhatIsChange picks the
 * category from the name of a button object. Geri and Ileri step the index down or up, and
 * UnLockCar spends the "maxScore" PlayerPrefs value to unlock a variant.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class Modify : MonoBehaviour
{
    
    /// <summary>
    /// Price for each step of a part index: Check shows artisMik * index as the cost, and UnLockCar
    /// deducts that amount.
    /// </summary>
    public float artisMik = 500f;
    public GameObject colorPanel, homeButton;
    public Text garageLabel;
    public GameObject navigators;
    public Camera cam;
    public ModifyScript car;
    public SelectCar selectCar;
    public GameObject MenuPanel, ModifyPanel;
    public Image Garage;
    public Sprite garageTexture,exitTexture;
    public Text lockText;
    public GameObject lockTexture, buy;
    [Header("Points")]
    public Transform spoilerPoint, frontPoint, carPoint, colorPoint, hoodPoint, rearPoint, wheelPoint, decalPoint, sidePoint, exhaustPoint, currentPoint, roofPoint, suspensionPoint;
    [Header("Buttons")]
    public Button spoilerButton, frontButton, carButton, colorButton, hoodButton, rearButton, wheelButton, decalButton, sideButton, exhaustButton, roofButton, suspensionButton;
    /// <summary>
    /// Mode flags for the category being edited. Start sets only isCarChange, and each known button
    /// name passed to WhatIsChange leaves exactly one flag set.
    /// </summary>
    bool isCarChange, isHoodChange, isSpoilerChange, isRearChange, isFrontChange, isWheelChange, isSideChange, isDecalChange, isColorChange, isExhaustChange, isSuspensionChange,isRoofChange;
    /// <summary>
    /// Camera target chosen by WhatIsChange, SwitchPanel and the *ColorSwitch methods. Update
    /// copies it into currentPoint, so the camera moves on the next frame.
    /// </summary>
    public Transform val;
 
   
    /// <summary>
    /// Lower-cased name of the last button object given to WhatIsChange. It is the prefix of the
    /// pref key built in Check and the name passed to Save2Pref.
    /// </summary>
    string currentPartName;
    /// <summary>
    /// Index of the variant shown in the active category. CurrentPartVal fills it; it stays
    /// unchanged in car and color modes.
    /// </summary>
    int currentPart;
    private float currentPartF;
    /// <summary>
    /// Key of the form name plus index, for example "spoiler2". Check builds it, and UnLockCar
    /// reuses the last one built.
    /// </summary>
    private string prefString;
    /// <summary>
    /// Copies of the car's part indices, taken at the start of each Update before the wrap checks
    /// below write corrected values back to the car.
    /// </summary>
    private int spoiler, hood, front, rear, side, wheel, decal, exhaust, suspension,roof;
    private float maxScore;
    /// <summary>
    /// Starts in car mode. At startup no part flag is set, so Clear can only zero currentPart and
    /// never touches the car, which may not be found yet.
    /// </summary>
    void Start()
    {
        isCarChange = true;
        Clear();
     
    }
    public void SwitchModifyPanel(bool v)
    {
        ModifyPanel.SetActive(v);
    }
    /// <summary>
    /// Runs after Update. While selectCar reports the player has not entered, the car is reset each
    /// frame.
    /// </summary>
    void LateUpdate()
    {
     
            if (!selectCar.entered && car)
                car.Reset();
       
    }
    /// <summary>
    /// Per-frame loop. If no ModifyScript exists yet, it returns early and skips all UI and camera
    /// work.
    /// </summary>
    void Update()
    {
        currentPoint = val;
        if (!car)
        {
            car = FindObjectOfType<ModifyScript>();
        }
        if (car)
        {
            spoiler = car.spoiler;
            hood = car.hood;
            front = car.front;
            rear = car.rear;
            side = car.side;
            decal = car.decal;
            wheel = car.wheel;
            exhaust = car.exhaust;
            suspension = car.suspension;
            roof = car.roof;
        }
        else
            return;
        // Wrap-around for each category: an index past the end goes to 0, and a negative one goes
        // to the last variant. With 3 spoilers, Ileri at index 2 gives 3, which becomes 0 here,
        // and Geri at 0 gives -1, which becomes 2. The test reads the cached copy and the fix is
        // written to the car, so the cached copy keeps the old value until the next frame.
        if (spoiler >= car.spoilers.Length)
            car.spoiler = 0;
        if (hood >= car.hoods.Length)
            car.hood = 0;
        if (front >= car.fronts.Length)
            car.front = 0;
        if (rear >= car.rears.Length)
            car.rear = 0;
        if (side >= car.sides.Length)
            car.side = 0;
        if (wheel >= car._wheels.Length)
            car.wheel = 0;
        if (decal >= car.decals.Length)
            car.decal = 0;
        if (exhaust >= car.exhausts.Length)
            car.exhaust = 0;
		
		if (suspension >= car.suspensions.Length)
            car.suspension = 0;
        

        if (roof >= car.roofs.Length)
            car.roof = 0;

        if (spoiler < 0)
            car.spoiler = car.spoilers.Length - 1;
        if (hood < 0)
            car.hood = car.hoods.Length - 1;
        if (front < 0)
            car.front = car.fronts.Length - 1;
        if (rear < 0)
            car.rear = car.rears.Length - 1;
        if (side < 0)
            car.side = car.sides.Length - 1;
        if (wheel < 0)
            car.wheel = car._wheels.Length - 1;
        if (decal < 0)
            car.decal = car.decals.Length - 1;
        if (exhaust < 0)
            car.exhaust = car.exhausts.Length - 1;
		if (suspension < 0)
            car.suspension = car.suspensions.Length - 1;

        if (roof < 0)
            car.roof = car.roofs.Length - 1;




       
		
        

        // The navigators are hidden while coloring, since there are no variants to step through.
        if (isColorChange)
            navigators.SetActive(false);
        else
            navigators.SetActive(true);

        // Check reads currentPart before CurrentPartVal refreshes it in this frame, so the lock
        // state follows the index from the previous frame.
        Check();
        CurrentPartVal();
        GoCam();

        // The color panel shows only in color mode and only for cars marked as colorable.
        colorPanel.SetActive(isColorChange && car.changableColor);
		
        // Each category button is enabled only if the car supports that category. The car button
        // instead follows the enabled state of the car component.
        spoilerButton.enabled = car.b_spoiler;
        frontButton.enabled = car.b_front;
        carButton.enabled = car.enabled;
        colorButton.enabled = car.changableColor;
        hoodButton.enabled = car.b_hood;
        rearButton.enabled = car.b_rear;
        wheelButton.enabled = car.b_wheel;
        decalButton.enabled = car.b_decal;
        sideButton.enabled = car.b_side;
        exhaustButton.enabled = car.b_exhaust;
        roofButton.enabled = car.b_roof;
        suspensionButton.enabled = car.b_suspension;

    }
    /// <summary>
    /// Copies the cached index of the active category into currentPart. If more than one flag were
    /// set, the last matching line would win. In car and color mode nothing matches and the old
    /// value stays.
    /// </summary>
    public void CurrentPartVal()
    {
        if (isSpoilerChange) currentPart = spoiler;
        if (isExhaustChange) currentPart = exhaust;
        if (isHoodChange) currentPart = hood;
        if (isFrontChange) currentPart = front;
        if (isRearChange) currentPart = rear;
        if (isSideChange) currentPart = side;
        if (isWheelChange) currentPart = wheel;
        if (isDecalChange) currentPart = decal;
        if (isSuspensionChange) currentPart = suspension;
        if (isRoofChange) currentPart = roof;


    }
  
    /// <summary>
    /// Steps back: in car mode it asks selectCar for the previous car, otherwise it decrements the
    /// active part index. An index that goes below zero is wrapped to the last variant by the next
    /// Update.
    /// </summary>
    public void Geri()
    {
        if(isCarChange)
            selectCar.Geri();
        if (isSpoilerChange)
            car.spoiler--;
        if (isExhaustChange)
            car.exhaust--;
        if (isHoodChange)
            car.hood--;
        if (isFrontChange)
            car.front--;
        if (isRearChange)
            car.rear--;
        if (isSideChange)
            car.side--;
        if (isDecalChange)
            car.decal--;
        if (isWheelChange)
            car.wheel--;
		
        if (isSuspensionChange)
            car.suspension--;



        if (isRoofChange)
            car.roof--;



    }
    /// <summary>
    /// Steps forward, the mirror of Geri. An index past the end is wrapped to 0 by the next Update.
    /// </summary>
    public void Ileri()
    {
        if (isCarChange)
            selectCar.Ileri();
        if (isSpoilerChange)
            car.spoiler++;
        
        if (isHoodChange)
            car.hood++;
        if (isFrontChange)
            car.front++;
        if (isRearChange)
            car.rear++;
        if (isSideChange)
            car.side++;
        if (isDecalChange)
            car.decal++;
        if (isWheelChange)
            car.wheel++;
        if (isExhaustChange)
            car.exhaust++;
		
        if (isSuspensionChange)
            car.suspension++;

        if (isRoofChange)
            car.roof++;


    }
    void GoCam()
    {
        cam.transform.position = currentPoint.position;
        cam.transform.rotation = currentPoint.rotation;
    }
    /// <summary>
    /// Selects the category from the exact upper-case name of the button object, such as "WHEEL".
    /// The lower-cased name is stored even if no case matches, and then the flags and val keep
    /// their old values.
    /// </summary>
    public void WhatIsChange(GameObject part)
    {
        
        currentPartName = part.name.ToLower();
        switch (part.name)
        {
            case "CAR":
                isCarChange = true;
                isHoodChange = false;
                isSpoilerChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                // The camera target moves only when selectCar.girilsinmi is true. Otherwise the
                // block after the switch forces car mode anyway.
                if (selectCar.girilsinmi)
                    val = carPoint;
                break;
            case "EXHAUST":
                isCarChange = false;
                isHoodChange = false;
                isSpoilerChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = true;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = exhaustPoint;
                break;
            case "HOOD":
                isHoodChange = true;
                isSpoilerChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isCarChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = hoodPoint;
                break;
            case "SPOILER":
 

                isHoodChange = false;
                isSpoilerChange = true;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isDecalChange = false;
                isColorChange = false;
                isCarChange = false;
				isSuspensionChange = false;
                isExhaustChange = false;
                isRoofChange = false;



                if (selectCar.girilsinmi)
                    val = spoilerPoint;
                break;
            case "WHEEL":
                isHoodChange = false;
                isSpoilerChange = false;
                isRearChange = false;
                isFrontChange = false;
				
                isCarChange = false;
                isWheelChange = true;
                isSideChange = false;
                isDecalChange = false;
                isColorChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = wheelPoint;
                break;
            case "FRONT":
                isHoodChange = false;
                isSpoilerChange = false;
                isRearChange = false;
                isCarChange = false;
                isFrontChange = true;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;
                if (selectCar.girilsinmi)
                    val = frontPoint;
                break;
            case "SIDE":
                isHoodChange = false;
                isSpoilerChange = false;
                isRearChange = false;
                isCarChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = true;
                isDecalChange = false;
                isColorChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = sidePoint;
                break;
            case "COLOR":
                isHoodChange = false;
                isSpoilerChange = false;
                isCarChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = true;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = colorPoint;
                break;
            case "REAR":
                isCarChange = false;
                isHoodChange = false;
                isSpoilerChange = false;
                isRearChange = true;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = rearPoint;
                break;
            case "DECAL":
                isHoodChange = false;
                isSpoilerChange = false;
                isCarChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = true;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = decalPoint;
                break;
			
			case "SUSPENSION":
			    isHoodChange = false;
                isSpoilerChange = false;
                isCarChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = true;
                isRoofChange = false;

                if (selectCar.girilsinmi)
                    val = suspensionPoint;
				
			break;



            case "ROOF":
                isHoodChange = false;
                isSpoilerChange = false;
                isCarChange = false;
                isRearChange = false;
                isFrontChange = false;
                isWheelChange = false;
                isSideChange = false;
                isColorChange = false;
                isDecalChange = false;
                isExhaustChange = false;
				isSuspensionChange = false;
                isRoofChange = true;

                if (selectCar.girilsinmi)
                    val = roofPoint;
                break;


        }
        // While selectCar.girilsinmi is false, car mode is forced on and every part or color mode
        // is cleared, whatever button was pressed.
        isCarChange = isCarChange || !selectCar.girilsinmi;
        isHoodChange = isHoodChange && selectCar.girilsinmi;
        isSpoilerChange = isSpoilerChange && selectCar.girilsinmi;
        isRearChange = isRearChange && selectCar.girilsinmi;
        isFrontChange = isFrontChange && selectCar.girilsinmi;
        isWheelChange = isWheelChange && selectCar.girilsinmi;
        isSideChange = isSideChange && selectCar.girilsinmi;
        isColorChange = isColorChange && selectCar.girilsinmi;
        isDecalChange = isDecalChange && selectCar.girilsinmi;
        isExhaustChange = isExhaustChange && selectCar.girilsinmi;
        isSuspensionChange = isSuspensionChange && selectCar.girilsinmi;
        isRoofChange = isRoofChange && selectCar.girilsinmi;





    }
    /// <summary>
    /// Updates the lock UI and selectCar.girilsinmi2. Car and color modes are never locked. In part
    /// modes, index 0 is always free, and a higher index counts as locked while car.GetPref returns
    /// 0 for its key.
    /// </summary>
    void Check()
    {
        if (isCarChange || isColorChange)
        {
            buy.SetActive(false);
            lockTexture.SetActive(false);
            lockText.text = string.Empty;
            selectCar.girilsinmi2 = true;
            homeButton.SetActive(true);
        }
        else
        {
        
            // The balance is read here, but only UnLockCar compares it with the price.
            maxScore = PlayerPrefs.GetFloat("maxScore", 0);
            prefString = currentPartName + currentPart;
            currentPartF = car.GetPref(prefString);
            if (currentPartF == 0 && currentPart > 0)
            {
                lockTexture.SetActive(true);
                // Shows the price with group separators and no decimals. With artisMik 500 and
                // index 3 the label reads 1,500 ₺, and the separator depends on the current
                // culture.
                lockText.text = (artisMik * currentPart).ToString("n0") + " ₺";
                buy.SetActive(true);
                // Marking the selection as not owned hides home, and lets SwitchPanel or Clear
                // reset the part to index 0 when leaving.
                selectCar.girilsinmi2 = false;
                homeButton.SetActive(false);
               
            }
            else
            {
                buy.SetActive(false);
                lockTexture.SetActive(false);
                lockText.text = string.Empty;
                selectCar.girilsinmi2 = true;
                // An owned or free variant is recorded through Save2Pref as the car's current
                // choice for this category.
                car.Save2Pref(currentPartName, currentPart);
                homeButton.SetActive(true);
            }
        }
        
    }
    /// <summary>
    /// Buys the variant last checked by Check, using the key stored in prefString. With a balance
    /// of 2000 and index 3 at 500 each, the price 1500 is allowed and the balance becomes 500. If
    /// the price is higher than the balance, nothing changes. The key is set to -1, which is not 0,
    /// so the next Check treats it as unlocked.
    /// </summary>
    public void UnLockCar()
    {
        maxScore = PlayerPrefs.GetFloat("maxScore", 0);
        var decrease = artisMik * currentPart;
        if (decrease <= maxScore)
        {
            PlayerPrefs.SetFloat("maxScore", maxScore - decrease);
            car.SetPref(prefString, -1);
            car.SavePrefs();

            car.UpdatePref();
        }
    }
    /// <summary>
    /// Returns to the menu view: the camera goes back to carPoint, car mode is restored, and the
    /// modify panel takes the place of the menu panel.
    /// </summary>
    public void SwitchPanel()
    {
        currentPoint = carPoint;
        val = carPoint;
        isCarChange = true;
        ModifyPanel.SetActive(true);
        MenuPanel.SetActive(false);



        // This has to run before the flags are cleared below, because it uses them to find which
        // category's locked preview must fall back to index 0.
        if (!selectCar.girilsinmi2)
        {
            if (isSpoilerChange)
                car.spoiler = 0;
            if (isHoodChange)
                car.hood = 0;
            if (isFrontChange)
                car.front = 0;
            if (isRearChange)
                car.rear = 0;
            if (isSideChange)
                car.side = 0;
            if (isWheelChange)
                car.wheel = 0;
            if (isDecalChange)
                car.decal = 0;
            if (isExhaustChange)
                car.exhaust = 0;
			if (isSuspensionChange)
                car.suspension = 0;
            if (isRoofChange)
                car.roof = 0;
            currentPart = 0;
        }

        isHoodChange = false;
        isSpoilerChange = false;
        isRearChange = false;
        isFrontChange = false;
        isWheelChange = false;
        isSideChange = false;
        isColorChange = false;
        isDecalChange = false;
        isExhaustChange = false;
		isSuspensionChange = false;
        isRoofChange = false;
    }
 
    /// <summary>
    /// Each ColorSwitch method only retargets the camera. The move itself happens in the next
    /// Update through val and currentPoint.
    /// </summary>
    public void SpoilerColorSwitch()
    {
        if (val != spoilerPoint)
            val = spoilerPoint;
    }
    public void RimColorSwitch()
    {
        if (val!=wheelPoint)
            val = wheelPoint;
    }
    public void CarColorSwitch()
    {
        if (val!=carPoint)
            val = carPoint;
    }
    public void DecalColorSwitch()
    {
        if (val!=decalPoint)
            val = decalPoint;
    }
    /// <summary>
    /// Puts a locked preview back to the free index 0 in the active category without switching
    /// panels. It does nothing when the current selection is owned.
    /// </summary>
    public void Clear()
    {
        if (!selectCar.girilsinmi2)
        {
            if (isSpoilerChange)
                car.spoiler = 0;
            if (isHoodChange)
                car.hood = 0;
            if (isFrontChange)
                car.front = 0;
            if (isRearChange)
                car.rear = 0;
            if (isSideChange)
                car.side = 0;
            if (isDecalChange)
                car.decal = 0;
            if (isExhaustChange)
                car.exhaust = 0;
            if (isWheelChange)
                car.wheel = 0;
            if (isSuspensionChange)
                car.suspension = 0;
            if (isRoofChange)
                car.roof = 0;
            currentPart = 0;
        }
    }
}
