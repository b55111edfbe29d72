/*
 * Runs one shot per scene. The player presses, drags and releases to aim and power the ball, and
 * the ball is then pushed along its local Z. Falling below height zero after launch counts as a
 * score: it plays feedback when not muted, and one second later it marks the scene complete and
 * loads the next build index. Coming to rest or touching a Finish-tagged object costs a life and
 * reloads the scene. The life count is kept under the heart key in PlayerPrefs, so it survives
 * these reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class BallLauncher : MonoBehaviour
{
    Rigidbody rb;
    float dist;
    float rotationX;
    float scaleY;
    float myPos;
    bool launched;
    Vector3 touchpos, offset, desiredpos;
    public GameObject winParticle;
    AudioSource sound;
    public AudioClip hoop;
    public Material baseMat, colMat;
    public Text level;
    /// <summary>
    /// Guards the score branch so that next is scheduled only once, even though the ball stays
    /// below zero for many frames before the load happens.
    /// </summary>
    private bool canScore = true;
   

    void Start()
    {
        level.text = "LEVEL:  " + SceneManager.GetActiveScene().name;
        // Picks a random hue on each load, with saturation and value between 0.5 and 1; baseMat is
        // a shared material, so every renderer using it changes.
        baseMat.color = Random.ColorHSV(0f, 1f, .5f, 1f, 0.5f, 1);
        sound = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody>();
        gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
        myPos = transform.position.y;

        // Seeds three lives on the first run; later loads keep whatever count earlier scenes left.
        if (PlayerPrefs.HasKey("heart") == false){
            PlayerPrefs.SetInt("heart", 3);
        }

        // Children 1 to 3 are shown to match the stored lives; for example, 2 lives shows children
        // 1 and 2 and hides 3. Any other value leaves them as authored.
        if(PlayerPrefs.GetInt("heart") == 0)
        {
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("heart") == 1)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("heart") == 2)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("heart") == 3)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.SetActive(true);
        }



    }

    void Update()
    {

        if (Input.GetKeyDown("d"))
        {
            PlayerPrefs.DeleteAll();
        }

        if(transform.position.y < 0 && launched && canScore)
        {
            // Only a mute value of 0 allows sound and vibration; the menu sets this key.
            if(PlayerPrefs.GetInt("mute") == 0)
            {
                sound.PlayOneShot(hoop);
                Handheld.Vibrate();
            }
            
            winParticle.SetActive(true);
            canScore = false;
            Invoke("next", 1f);
        }

        // A sleeping ball after launch is a miss. Lives wrap from 1 back to 3 rather than
        // reaching 0.
        if(rb.velocity == Vector3.zero && launched && rb.IsSleeping())
        {
            if(PlayerPrefs.GetInt("heart") > 1)
            {
                PlayerPrefs.SetInt("heart", PlayerPrefs.GetInt("heart") - 1);
            }
            else
            {
                PlayerPrefs.SetInt("heart", 3);
            }
            // Reloading the same build index restarts the level, while the updated heart count
            // persists.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        // Aiming runs only before launch; the press records its start point at depth 10 from the
        // camera.
        if (Input.GetMouseButtonDown(0) && launched == false)
        {
            touchpos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
            touchpos = Camera.main.ScreenToWorldPoint(touchpos);
        }

        if (Input.GetMouseButton(0) && launched == false)
        {
            Vector3 curpos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
            curpos = Camera.main.ScreenToWorldPoint(curpos);
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;
            // Power is a fifth of the drag distance in world units, capped at 0.6, so a drag of 3
            // units or more gives full power; for example, a drag of 1.5 gives 0.3.
            dist = Vector3.Distance(touchpos, curpos) * 0.2f;
            if (dist < 0)
            {
                dist = 0;
            }
            if (dist > 0.6f)
            {
                dist = 0.6f;
            }
            
            rotationX = Input.GetAxis("Mouse X");
            
            // Child 0 stretches to dist times 2.5, reaching 1.5 at full power, showing the shot
            // strength.
            transform.GetChild(0).localScale = new Vector3(0.2f, dist * 2.5f, 1f);
            // Horizontal mouse motion turns the ball about Y, which sets the direction the
            // relative force later uses; with fixedDeltaTime 0.02, a Mouse X of 1 turns it -4
            // degrees this frame.
            transform.Rotate(new Vector3(0, -rotationX * 200 * Time.fixedDeltaTime, 0));
        }
        if (Input.GetMouseButtonUp(0) && launched == false)
        {
            // Setting launched stops the aiming branches and lets the score and rest checks run
            // from the next frame.
            launched = true;
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
            // With dist 0.6 and fixedDeltaTime 0.02, it is 12000 along local Z.
            rb.AddRelativeForce(0, 0, 5000 * dist * 200 * Time.fixedDeltaTime);
        }

    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == "wall")
        {
            // A wall that is hit swaps to colMat.
            col.gameObject.GetComponent<MeshRenderer>().material = colMat;
        }

        if(col.gameObject.tag == "Finish")
        {
            // Unlike the resting case, this branch lets lives reach 0, and it refills to 3 only
            // from 0.
            if (PlayerPrefs.GetInt("heart") > 0)
            {
                PlayerPrefs.SetInt("heart", PlayerPrefs.GetInt("heart") - 1);
            }
            else
            {
                PlayerPrefs.SetInt("heart", 3);
            }
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    private void next()
    {
        // Stores 1 under the finished scene's name; levelSelect reads these keys to unlock its
        // buttons.
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 1);

            AdManager.instance.ShowAd(string.Empty);

        // Lives refill to three for the next level.
        PlayerPrefs.SetInt("heart", 3);

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }

}
