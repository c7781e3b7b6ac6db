/*
 * Runs the car selection menu. Cars are browsed with wrap-around, each car has an unlock price
 * stored in PlayerPrefs under the car's name, and a shared bank stored under maxScore pays for
 * unlocking. A price of 0 means the car is unlocked. Check runs every frame to show the lock,
 * price and buy button and to block play for locked cars. Start loads the prices, seeds them on
 * the first run and brings them into line with the price rule.
 */
using System.Collections;
using System.Collections.Generic;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectCar : MonoBehaviour
{
    public bool realisticScoreList;
    public AdManager adManager;
    public bool entered;
    public bool disableRandomInput;

    public GameObject MenuPanel;
    public GameObject LoadingPanel;
    public GameObject GaragePanel;
    public GameObject playButton;

    public bool dontCreateCar = true;

    public GameObject activeCar;
    public GameObject[] carList = new GameObject[4];

    public GameObject lockTexture;
    public Text lockText;
    public GameObject buy;

    private bool resetScoreList;

    /// <summary>
    /// Unlock price per car, aligned by index with carList; 0 marks a car as unlocked, and the
    /// price rules never touch index 0.
    /// </summary>
    public float[] scoreList = new float[0];

    /// <summary>
    /// Base price step; with artir, the car at index i costs i times this, so 500 gives 500, 1000,
    /// 1500.
    /// </summary>
    public float artisMik = 500;

    public Text cashLabel;

    public int counter;

    float maxScore, oldMaxScore;

    /// <summary>
    /// Play is allowed only when both are true; Check sets the first one from the lock state.
    /// </summary>
    public bool girilsinmi = true, girilsinmi2 = true;
    public bool artir = true;

    public VehicleStandardInput vehicleStandartInput;
    public VehicleController vehicleController;
    public VehicleRandomInput vehicleRandomInput;
    public bl_AllOptionsPro graphicSettings;

    public void ShowSettingMenu()
    {
        graphicSettings.ShowMenu();
    }

    /// <summary>
    /// Holds forward input at 1 and reverse input at 0.2 for two real-time seconds, which timeScale
    /// does not affect, then clears both and calls PlayGame.
    /// </summary>
    IEnumerator GO()
    {
        Debug.Log("GO");
        vehicleStandartInput.forwardInput = 1;
        vehicleStandartInput.reverseInput = 0.2f;

        yield return new WaitForSecondsRealtime(2f);

        vehicleStandartInput.forwardInput = 0;
        vehicleStandartInput.reverseInput = 0;
        PlayGame();
    }

    /// <summary>
    /// Disables standard input and drives the controller directly with full throttle, brake and
    /// steer for nine real-time seconds, then calls PlayGame.
    /// </summary>
    IEnumerator Drift()
    {
        Debug.Log("Drift");

        vehicleStandartInput.enabled = false;

        vehicleController.throttleInput = 1.0f;
        vehicleController.brakeInput = 1.0f;
        vehicleController.steerInput = 1.0f;

        yield return new WaitForSecondsRealtime(9f);
        PlayGame();
    }

    public void Play()
    {
        Debug.Log("Play");

        entered = true;
        vehicleStandartInput.ignoreAxis = true;
        vehicleStandartInput.continuousForwardAndReverse = false;

        StartCoroutine(GO());
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Does nothing unless both play flags are true, so a locked car cannot start the game.
    /// </summary>
    public void PlayGame()
    {
        if (girilsinmi && girilsinmi2)
        {
            SwitchPanel();
            adManager.AdmobAndUnityAds("drift", 2, true);
        }
    }

    public void SwitchPanel()
    {
        MenuPanel.SetActive(false);

        LoadingPanel.SetActive(true);

        GaragePanel.SetActive(false);
    }

    public void SwitchGaragePanel()
    {
        MenuPanel.SetActive(false);

        GaragePanel.SetActive(true);
    }

    private void Start()
    {
        counter = PlayerPrefs.GetInt("ChoseCarInt");

        if (!dontCreateCar)
        {
            CreateCar(counter);
        }
        Load();
        Control();
        CheckScoreList();
    }

    public void ShowRewardedAd()
    {
        adManager.ShowAd("rewardedVideo", false);
    }

    /// <summary>
    /// Fetches any missing references every frame; CreateCar clears the vehicle components so that
    /// they are picked up here from the new activeCar. activeCar must be set before the first
    /// frame.
    /// </summary>
    private void Update()
    {
        Check();

        playButton.SetActive(girilsinmi && girilsinmi2);

        if (!adManager)
        {
            adManager = FindObjectOfType<AdManager>();
        }

        if (!graphicSettings)
        {
            graphicSettings = FindObjectOfType<bl_AllOptionsPro>();
        }

        if (!vehicleRandomInput)
        {
            vehicleRandomInput = activeCar.GetComponent<VehicleRandomInput>();
        }

        if (!vehicleController)
        {
            vehicleController = activeCar.GetComponent<VehicleController>();
        }

        if (!vehicleStandartInput)
        {
            vehicleStandartInput = activeCar.GetComponent<VehicleStandardInput>();
        }
        if (disableRandomInput)
        {
            if (vehicleRandomInput)
            {
                if (vehicleRandomInput.enabled)
                {
                    vehicleRandomInput.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Reads the bank every frame and shows it rounded up; for example, 1234.2 shows as 1,235 under
    /// an en-US culture.
    /// </summary>
    void Check()
    {

        maxScore = PlayerPrefs.GetFloat("maxScore");
        cashLabel.text = "BANK: " + Mathf.CeilToInt(maxScore).ToString("n0") + " ₺";

        // Any nonzero price counts as locked, whether or not the bank could cover it.
        if (scoreList[counter] != 0)
        {
            lockTexture.SetActive(true);
            lockText.text = scoreList[counter].ToString("n0");
            girilsinmi = false;
            buy.SetActive(true);
        }
        else
        {
            buy.SetActive(false);
            lockTexture.SetActive(false);
            lockText.text = string.Empty;
            girilsinmi = true;
        }
    }

    bool firstStart;

    /// <summary>
    /// Brings the stored prices into line with the rule and leaves unlocked cars at 0. With artir,
    /// price i becomes artisMik times i, so car 3 becomes 1500 when artisMik is 500. Without artir,
    /// any price above artisMik becomes artisMik plus artisMik / i, for example 750 for i = 2,
    /// which the same rule maps back to 750 on later runs. The prices are then saved and reloaded.
    /// </summary>
    public void CheckScoreList()
    {
        for (int i = 1; i < scoreList.Length; i++)
        {
            if (artir)
            {
                resetScoreList = (scoreList[i] < artisMik * i || scoreList[i] > artisMik * i) && scoreList[i] != 0;

                if (resetScoreList)
                {
                    scoreList[i] = artisMik * i;
                }
            }
            else
            {
                resetScoreList = scoreList[i] > artisMik && scoreList[i] != 0;

                if (resetScoreList)
                {
                    scoreList[i] = artisMik + (artisMik / i);
                }
            }
        }

        Control();
        Save();
        Load();
    }

    /// <summary>
    /// Keys are the car objects' names, so carList must be at least as long as scoreList, and cars
    /// with the same name share one price.
    /// </summary>
    public void Save()
    {
        for (int i = 0; i < scoreList.Length; i++)
        {
            PlayerPrefs.SetFloat(carList[i].name, scoreList[i]);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// A missing key loads as 0, which reads as unlocked; Control uses HasKey instead of this value
    /// to detect a first run.
    /// </summary>
    public void Load()
    {
        for (int i = 0; i < scoreList.Length; i++)
        {
            scoreList[i] = PlayerPrefs.GetFloat(carList[i].name);
        }
    }

    /// <summary>
    /// Detects a first run. The scan stops at the first car from index 1 that has a nonzero price
    /// or a saved key, so firstStart ends true only when all of those cars are zero and unsaved;
    /// only then are prices seeded. With one car or none, the loop never runs and nothing is
    /// seeded.
    /// </summary>
    public void Control()
    {
        for (int i = 1; i < scoreList.Length; i++)
        {
            firstStart = scoreList[i] == 0 && !PlayerPrefs.HasKey(carList[i].name);

            if (!firstStart)
            {
                // Moving i past the end stops the loop and leaves firstStart false.
                i = scoreList.Length;
            }
        }

        if (firstStart)
        {
            for (int i = 1; i < scoreList.Length; i++)
            {
                if (artir)
                {
                    scoreList[i] = i * artisMik;
                }
                else
                {
                    scoreList[i] = artisMik;
                }
            }
        }
    }

    /// <summary>
    /// Pays the price from the bank when the bank can cover it: a bank of 2000 and a price of 1500
    /// leave 500 and mark the car unlocked. If the price is higher than the bank, nothing changes.
    /// </summary>
    public void UnLockCar()
    {
        maxScore = PlayerPrefs.GetFloat("maxScore");

        if (scoreList[counter] <= maxScore)
        {
            PlayerPrefs.SetFloat("maxScore", maxScore - scoreList[counter]);

            scoreList[counter] = 0;

            Save();
        }
    }

    /// <summary>
    /// Steps back with wrap-around: from 0 it goes to the last index.
    /// </summary>
    public void Geri()
    {
        if (counter <= 0)
        {
            counter = carList.Length;
        }
        counter--;
        Check();

        CreateCar(counter);
    }

    /// <summary>
    /// Steps forward; from the last index it wraps to 0.
    /// </summary>
    public void Ileri()
    {
        if (counter >= carList.Length - 1)
        {
            counter = -1;
        }

        counter++;
        Check();

        CreateCar(counter);
    }

    /// <summary>
    /// Either destroys the previous instance and spawns a copy at this object's position and
    /// rotation, or, with dontCreateCar, hides all scene cars and shows the chosen one. Check runs
    /// first and uses counter, not v.
    /// </summary>
    public void CreateCar(int v)
    {
        Check();

        if (!dontCreateCar)
        {
            Destroy(activeCar);
        }
        else
        {
            DisableAllCars();
        }

        activeCar = carList[v];
        // Cleared so that Update fetches the components from the new car.
        vehicleRandomInput = null;
        vehicleController = null;
        vehicleStandartInput = null;

        if (!dontCreateCar)
        {
            activeCar = Instantiate(activeCar, transform.position, transform.rotation);
        }
        else
        {
            activeCar.SetActive(true);
        }

        // Saves counter, not v; the callers shown pass counter, and Start reads this key to
        // restore the choice.
        PlayerPrefs.SetInt("ChoseCarInt", counter);
        PlayerPrefs.Save();
    }

    public void DisableAllCars()
    {
        foreach (var car in carList)
        {
            car.SetActive(false);
        }
    }
}
