/*
 * Runs a weight-guessing round. Start picks a material, a hidden target weight and the achievement
 * tied to that pick, and Update reads the typed text when Return is pressed and compares it with
 * the target. A hit shows the win object and triggers achievements, while a miss or unreadable
 * entry runs NuhUh, which flashes a rejection object and clears firstTry. The public methods
 * trigger an achievement by id, reload scene index 1 or quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Steamworks;
using Steamworks.Data;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class nutscheck : MonoBehaviour
{
    public float ballsWeight = 650;
    public GameObject win;
    public GameObject nuhuh;
    public List<Material> ballsMats;
    public Material brassMat;
    public MeshRenderer balls;
    public TMP_Text textInput;
    public bool firstTry = true;
    public Achievement nutsGuessAchievement;
    
    // Start is called before the first frame update
    void Start()
    {
        // Triggered each time this component starts.
        Achievement launch = new Achievement("Launch");
        launch.Trigger();
        // The integer Range excludes 100, so only 0 or 1 picks brass, a 2 in 100 chance, with a
        // fixed 15000 target.
        if (UnityEngine.Random.Range(0, 100) < 2)
        {
            balls.material = brassMat;
            ballsWeight = 15000;
            nutsGuessAchievement = new Achievement("Brass");
        }
        else
        {
            int mat = UnityEngine.Random.Range(0, ballsMats.Count);
            balls.material = ballsMats[mat];
            // Each material index from 0 to 4 maps to its own achievement.
            switch (mat)
            {
                case 0:
                    nutsGuessAchievement = new Achievement("White");
                    break;
                case 1:
                    nutsGuessAchievement = new Achievement("Black");
                    break;
                case 2:
                    nutsGuessAchievement = new Achievement("Pale");
                    break;
                case 3:
                    nutsGuessAchievement = new Achievement("Asian");
                    break;
                case 4:
                    nutsGuessAchievement = new Achievement("Sunburnt");
                    break;
            }

            // The integer Range excludes the upper bound, so targets run from 150 to 949.
            ballsWeight = UnityEngine.Random.Range(150, 950);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            try
            {
                string s = textInput.text;
                // Only the first run of digits is read, so decimals are cut: "0.65kg" yields 0.
                // Text with no digits gives an empty match, which int.Parse rejects, and the catch
                // below treats it as a miss.
                int weight = int.Parse(Regex.Match(s, @"\d+").Value);
                // Any "kg" in the text scales the number to grams, so "1kg" becomes 1000.
                if (Regex.Match(s, @"kg").Success)
                {
                    weight *= 1000;
                }

                // Both bounds are strict: with a target of 650, guesses from 601 to 699 win, while
                // 600 and 700 miss.
                if (weight > ballsWeight - 50 && weight < ballsWeight + 50)
                {
                    win.SetActive(true);
                    nutsGuessAchievement.Trigger();
                    Achievement guess = new Achievement("GuessNuts");
                    guess.Trigger();
                    // NuhUh clears firstTry, so any earlier miss withholds this achievement.
                    if (firstTry)
                    {
                        Achievement firstGuess = new Achievement("FirstGuess");
                        firstGuess.Trigger();
                    }

                    // Time.time counts seconds since the game started, so this needs a win at
                    // least an hour in.
                    if (Time.time >= 3600)
                    {
                        Achievement longGuess = new Achievement("LongGuess");
                        longGuess.Trigger();
                    }
                }
                else
                {
                    StartCoroutine(NuhUh());
                }
            }
            catch
            {
                StartCoroutine(NuhUh());
            }
        }
    }

    /// <summary>
    /// Shows the rejection object for roughly one second, in 0.2 second waits, then hides it.
    /// Clearing firstTry here is what marks later wins as not first.
    /// </summary>
    IEnumerator NuhUh()
    {
        Debug.Log("Nuh uh");
        firstTry = false;
        nuhuh.SetActive(true);
        var countdown = 1f;
        while (countdown > 0)
        {
            countdown -= 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
        nuhuh.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Waits about three seconds in 0.2 second steps, then quits.
    /// </summary>
    IEnumerator CloseGame()
    {
        var countdown = 3f;
        while (countdown > 0)
        {
            countdown -= 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
        Application.Quit();
    }

    public void UnlockAchievement(string id)
    {
        Achievement achievement = new Achievement(id);
        achievement.Trigger();
    }

    /// <summary>
    /// Triggers the replay achievement, then reloads build index 1.
    /// </summary>
    public void PlayAgain()
    {
        Achievement replay = new Achievement("Replay");
        replay.Trigger();
        SceneManager.LoadScene(1);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
