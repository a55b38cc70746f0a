/*
 * Runs a grounded enemy that, while the game is running and the target is in range, turns toward
 * it, spawns bullets and plays gunfire on separate timers, and sets its shooting animation.
 * ReduceEnemyHealth takes outside damage, updates the slider and, at zero health, runs a one-time
 * death sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyFireGrounded : MonoBehaviour {

    public GameObject bullet;
    public Transform bulletSpawnLocation;
    public float fireRate;
    public float fireRateSound;
    public AudioClip gunSound;
    public float maxRange;
    public Transform target;
    public float enemyHealth;
    public GameObject mainCanvas;
    public Slider healthSlider;
    public GameObject blast;

    bool startFire;
    float nextFireTime;
    float nextFireTimeSound;
    AudioSource audioSource;
    Animator anime;
    Vector3 playerPos;
    bool isInRange;
    bool triggerAnime = true;
    bool dead;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anime = GetComponent<Animator>();
    }

    void Update()
    {
        if (GameManager.instance.gameOver)
        {
            StopAnimation();
            return;
        }
        mainCanvas.transform.LookAt(target);
        playerPos = target.position - transform.position;
        // maxRange is compared with the squared distance, so a maxRange of 400 reaches 20 units.
        if (playerPos.sqrMagnitude < maxRange)
            isInRange = true;
        else
            isInRange = false;

        if (!isInRange)
            StopAnimation();


        if (!isInRange || dead)
            return;

      

        transform.LookAt(target);
        // Only the yaw is kept, so the enemy turns without tilting toward a higher or lower
        // target.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        bulletSpawnLocation.LookAt(target);
        bulletSpawnLocation.eulerAngles = new Vector3(0, bulletSpawnLocation.eulerAngles.y, 0);


        // After a shot at t=10 with fireRate 1, nextFireTime becomes 11 and the next shot needs
        // t>12.
        if (Time.time > nextFireTime + fireRate)
        {
            nextFireTime = Time.time;
            Instantiate(bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);
            nextFireTime += fireRate;
        }

        if (Time.time > nextFireTimeSound + fireRateSound)
        {
            nextFireTimeSound = Time.time;

            if (audioSource)
                audioSource.PlayOneShot(gunSound);

            nextFireTimeSound += fireRateSound;
        }


        // StopAnimation resets this flag, so Shoot is set again each time the target comes back
        // into range.
        if (triggerAnime)
        {
            triggerAnime = false;
            StartAnimation();
        }

        

    }

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth -= damage;
        healthSlider.value = enemyHealth;
        // The dead check keeps later hits from repeating the death sequence.
        if (enemyHealth <= 0 && !dead)
        {
            dead = true;
            if(anime)
            anime.SetTrigger("Dead");
            mainCanvas.SetActive(false);
            if (GetComponent<CapsuleCollider>())
                GetComponent<CapsuleCollider>().enabled = false;
            else if (GetComponent<BoxCollider>())
                GetComponent<BoxCollider>().enabled = false;
            transform.parent = null;
            GameManager.instance.updateSubObjective();
            GameObject newEx = Instantiate(blast, transform.position, transform.rotation);
            Destroy(newEx, 2f);
            // The enemy is removed one second after its blast effect.
            Destroy(gameObject, 3f);
        }
    }
    void StartAnimation()
    {
        startFire = true;
        if(anime)
        anime.SetBool("Shoot", true);
    }

    void StopAnimation()
    {
        startFire = false;
        if(anime)
        anime.SetBool("Shoot", false);
        triggerAnime = true;
    }
}
