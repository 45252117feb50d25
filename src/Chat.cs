/*
 * Provides an in-game chat box with slash commands. Update opens, closes and submits the input
 * field on key presses. Plain text is echoed with a "* " prefix, while text starting with '/' is
 * split into space-separated words and run by check_commands as a coroutine, so /spawn can spread
 * its instantiations over frames. Every command reports through chat_text, and each submitted line
 * is blanked 10 seconds later. Commands change shared static state in Movement and Upgrading and
 * move the object named "player".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class Chat : MonoBehaviour
{
    public GameObject chat_manager;
    public TMP_InputField chat;
    public TMP_Text chat_text;
    public GameObject Tofu;
    public GameObject Bocolui;
    public GameObject Carrot;
    public GameObject small_xp;
    public GameObject big_xp;
    public GameObject very_big_xp;
    public GameObject ricky;
    public GameObject rice;

    GameObject player;
    Vector3 player_pos;
    Quaternion player_rot;
    /// <summary>
    /// Holds the words of the command being processed and is filled by Get_arguments; each new
    /// command overwrites it.
    /// </summary>
    string[] argument;
    int nr;
    /// <summary>
    /// Records whether /god has already added its bonus, so repeating /god true or /god false never
    /// applies the change twice.
    /// </summary>
    bool godmode;
    Coroutine reset;

    void Start()
    {
        player = GameObject.Find("player");
    }


    /// <summary>
    /// Gives the spawn point for one entity: 3 units above the player with up to 0.4 of random
    /// offset on each axis, so y lands between 2.6 and 3.4 above the player and x within 0.4 either
    /// side; the rotation copies the player's.
    /// </summary>
    void Get_pos()
    {
        player_pos = player.transform.position;
        player_pos.y += 3;
        player_pos.y += Random.Range(-0.4f, 0.4f);
        player_pos.x += Random.Range(-0.4f, 0.4f);
        player_rot = player.transform.rotation;
    }

    IEnumerator Reset_text(float time)
    {
        yield return new WaitForSeconds(time);
        // Sets a single space rather than nothing, which blanks the line.
        chat_text.SetText(" ");
    }


    /// <summary>
    /// Despite the name, every command message goes through here, including success messages, and
    /// each carries a "! " prefix.
    /// </summary>
    void Invalid_Command(string err)
    {
        chat_text.SetText("! " + err);
    }


    void Update()
    {
        // Keypad slash opens the chat with "/" already typed, ready for a command.
        if (Input.GetKeyDown(KeyCode.KeypadDivide))
        {
            Debug.Log("KOK");
            chat_manager.SetActive(true);
            chat.text = "/";
            chat.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            chat_manager.SetActive(true);
            chat.ActivateInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            chat_manager.SetActive(false);
            chat.DeactivateInputField();
        }
        // The Return branch above reactivates chat_manager first, so a single Return press both
        // reopens the chat and submits any text still in the field.
        if (chat.text != "" && Input.GetKeyDown(KeyCode.Return) && chat_manager.activeSelf)
        {
            // Indexing [0] relies on the non-empty check above.
            if (chat.text[0] == '/')
            {
                StartCoroutine(check_commands(chat.text));
            }
            else
            {
                chat_text.SetText("* " + chat.text);
            }
            chat.text = System.String.Empty;
            // A new line gets its own 10 seconds: the earlier line's reset is stopped.
            if (reset != null)
                StopCoroutine(reset);
            reset = StartCoroutine(Reset_text(10));
        }
        
    }

    void Get_arguments(string command)
    {
        argument = command.Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
    }

    IEnumerator check_commands(string command)
    {
        // Because the text starts with '/', the split always gives at least one word, so
        // argument[0] exists.
        Get_arguments(command);
        if (argument[0] == "/help")
        {
            chat_text.SetText("* Type /help for help\n* Type /restart to restart game with same settings\n* Type /spawn to summon enemies\n  Arguments: <entity><amount*>\n* Type /god true/false to become a god\n* Type /tp to teleport to any valid position on the map\n  Arguments: <posx><poxy>\n* Type / for commands\n* Press enter to enter chat and esc to escape chat\n* The * symbol in arguments means 'optional'");
        }
        else if (argument[0] == "/restart")
        {
            Upgrading.Reset_Abilities();
            // After abilities are reset, the Loading scene is reloaded, the same scene
            // NewGameButtons.StartGame loads; the static choices in NewGameButtons survive the
            // scene load, which keeps the same settings.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
        }
        else if (argument[0] == "/spawn")
        {
            bool err = false;
            GameObject entity = null;
            // A bare /spawn has no entity name, so it is rejected before any lookup.
            if (argument.Length == 1)
            {
                Invalid_Command("Invalid arguments");
            }
            else
            {
                // Entity names are matched case-insensitively; "broccoli" selects the Bocolui
                // field.
                if (argument[1].ToLower() == "tofu")
                {
                    entity = Tofu;
                }
                else if (argument[1].ToLower() == "broccoli")
                {
                    entity = Bocolui;
                }
                else if (argument[1].ToLower() == "carrot")
                {
                    entity = Carrot;
                }
                else if (argument[1].ToLower() == "small_xp")
                {
                    entity = small_xp;
                }
                else if (argument[1].ToLower() == "big_xp")
                {
                    entity = big_xp;
                }
                else if (argument[1].ToLower() == "very_big_xp")
                {
                    entity = very_big_xp;
                }
                else if (argument[1].ToLower() == "ricky")
                {
                    entity = ricky;
                }
                else if (argument[1].ToLower() == "rice")
                {
                    entity = rice;
                }
                else
                {
                    err = true;
                }
                // The amount defaults to 1 when it is left out. For example, "/spawn tofu 20"
                // gives nr 20, while "/spawn tofu 20 x" has four words and is rejected.
                nr = 0;
                if (argument.Length == 2)
                {
                    nr = 1;
                }
                else if (argument.Length == 3)
                {
                    // An amount that is not a whole number marks the command invalid.
                    if (!int.TryParse(argument[2], out nr))
                        err = true;
                }
                else
                {
                    err = true;
                }
                if (err)
                {
                    Invalid_Command("Invalid arguments");
                }
                else if (nr > 255)
                {
                    Invalid_Command("Too many entities. 255 is the limit");
                }
                else
                {
                    Invalid_Command("Spawning " + nr.ToString() + " " + argument[1]);
                    // Each entity gets a fresh jittered position, is activated after creation, and
                    // is followed by a short wait. Each wait lasts at least one frame, so large
                    // counts spread over several frames.
                    for (int i = 0; i < nr; i++)
                    {
                        Get_pos();
                        Instantiate(entity, player_pos, player_rot).SetActive(true);
                        yield return new WaitForSeconds(0.008f);
                    }
                }
            }
        }
        else if (argument[0] == "/tp" || argument[0] == "/teleport")
        {
            // /tp and /teleport behave the same, and both need exactly two whole numbers.
            if (argument.Length != 3)
            {
                Invalid_Command("Invalid arguments");
            }
            else
            {
                int x, y;
                if (!int.TryParse(argument[1], out x) || !int.TryParse(argument[2], out y))
                {
                    Invalid_Command("Invalid arguments");
                }
                else if (x > 200 || x < -200 || y > 80 || y < -80)
                {
                    Invalid_Command("Out of bounds");
                }
                else
                {
                    Invalid_Command("Teleported to " + argument[1] + " " + argument[2]);
                    player.transform.position = new Vector3(x, y, player.transform.position.z);
                }
            }
        }
        else if (argument[0] == "/god")
        {
            // The value must be exactly lowercase "true" or "false"; anything else falls through
            // to the last branch. Turning god mode on adds 8 to Movement.speed and 500 to
            // Movement.defence, and turning it off subtracts the same amounts.
            if (argument.Length != 2)
            {
                Invalid_Command("Invalid arguments");
            }
            else if (argument[1] == "true" && godmode == false)
            {
                Invalid_Command("God mode on. Dash to activate speed");
                Movement.speed += 8f;
                Movement.defence += 500f;
                godmode = true;
            }
            else if (argument[1] == "true" && godmode)
            {
                Invalid_Command("God mode already on");
            }
            else if (argument[1] == "false" && godmode)
            {
                Invalid_Command("God mode off. Dash to deactivate speed");
                Movement.speed -= 8f;
                Movement.defence -= 500f;
                godmode = false;
            }
            else if (argument[1] == "false" && godmode == false)
            {
                Invalid_Command("God mode already off");
            }
            else
            {
                Invalid_Command("Invalid arguments");
            }
        }
        else
        {
            Invalid_Command("Invalid command");
        }
        yield return new WaitForSeconds(0.01f);
    }
}
