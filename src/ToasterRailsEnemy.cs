/*
 * Drives a rail-mounted toaster enemy. ToasterInitializer switches it on when enabled and off when
 * disabled. The toaster plays a turn-on clip, and an animation event marks it ready. From then on
 * it slides along x toward the player between two stoppers and aims its nose at them. Once the
 * attack delay has passed it plays a pre-attack clip, whose event fires a toast and resets the
 * timer. The animation proxy's three action events link clip timing to these methods.
 */
using UnityEngine;

public class ToasterInitializer : MonoBehaviour
{
    public ToasterRailsEnemy toasterScript;

    /// <summary>
    /// Shutdown runs only if an enable has happened first, so disabling before any enable does not
    /// play the turn-off clip.
    /// </summary>
    bool hasActivated = false;
    void OnEnable(){
        toasterScript.InitializeToaster();
        hasActivated = true;
    }


    void OnDisable()
    {
        if (hasActivated)
        {
            toasterScript.ShutdownToaster();
        }
    }
}
public class ToasterRailsEnemy : MonoBehaviour
{
    public GameObject toaster;
    public GameObject LaserSender;
    public GameObject weaponNose;
    public GameObject toastPrefab;

    public GameObject leftStopper;
    public GameObject rightStopper;

    public AudioClipData toastShoot;

    public Animation toasterAnimation;
    public AnimationClip toasterSleeping;
    public AnimationClip toasterTurnOn;
    public AnimationClip toasterPreAttack;
    public AnimationClip toasterTurnOff;
    public float shootingPower = 5.0f;

    public float delayBetweenAttacks;
    bool hasBeenInitialized;
    float time;
    public float aimOffset;

    public float m_moveSmoothing = 0.5f;

    GenericAnimationProxy m_animProxy;

    void OnEnable()
    {
        // The proxy must exist on this object or a child. Action01 marks the turn-on as finished,
        // Action02 fires after the pre-attack, and Action03 plays the shoot sound.
        m_animProxy = GetComponentInChildren<GenericAnimationProxy>();
        m_animProxy.OnAction01 += ToasterAnimationCompleted;
        m_animProxy.OnAction02 += ToasterPreAttackCompleted;
        m_animProxy.OnAction03 += PlaySound;
    }

    void OnDisable()
    {
        m_animProxy.OnAction01 -= ToasterAnimationCompleted;
        m_animProxy.OnAction02 -= ToasterPreAttackCompleted;
        m_animProxy.OnAction03 -= PlaySound;
    }

    // Use this for initialization
    void Start()
    {
        toasterAnimation.clip = toasterSleeping;
        toasterAnimation.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (hasBeenInitialized)
        {
            time += Time.deltaTime;

            // PreAttack is requested every frame once the timer passes the delay, until the
            // pre-attack event resets the timer.
            if (time > delayBetweenAttacks)
                PreAttack();

            Vector3 _playerPosition = PlayerCharacter.Instance.transform.position;
            // Only x follows the player. Keeping this object's y and z holds the toaster on its
            // rail.
            _playerPosition.y = transform.position.y;
            _playerPosition.z = transform.position.z;

            /// move toaster to the player's position with lower intensity
            Vector3 _newPos = Vector3.Lerp(toaster.transform.position, _playerPosition, m_moveSmoothing * Time.deltaTime);

            /// clamp position
            _newPos.x = Mathf.Clamp(_newPos.x, leftStopper.transform.position.x, rightStopper.transform.position.x);

            // With a smoothing of 0.5 and 0.02 s frames, the toaster closes about 1% of the x gap
            // each frame, and it never passes a stopper.
            toaster.transform.position = _newPos;

            // Aiming updates only while the player is between the stoppers; otherwise the nose
            // keeps its last direction. aimOffset moves the aim point up or down from the player's
            // origin.
            if (_playerPosition.x > leftStopper.transform.position.x && _playerPosition.x < rightStopper.transform.position.x)
                weaponNose.transform.LookAt(new Vector3(PlayerCharacter.Instance.transform.position.x, PlayerCharacter.Instance.transform.position.y + aimOffset, PlayerCharacter.Instance.transform.position.z));

        }
    }

    void PreAttack()
    {
        toasterAnimation.clip = toasterPreAttack;
        toasterAnimation.Play();
    }

    public void ToasterPreAttackCompleted()
    {
        time = 0;
        Shoot();
    }

    void Shoot()
    {
        // The toast spawns at the nose with the nose's rotation and receives a single impulse
        // along the nose's forward axis. The prefab therefore needs a Rigidbody.
        GameObject _toast = Instantiate(toastPrefab, weaponNose.transform.position, weaponNose.transform.rotation);
        _toast.GetComponent<Rigidbody>().AddForce(weaponNose.transform.forward * shootingPower, ForceMode.Impulse);
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(toastShoot, toaster.transform.position);
    }

    public void InitializeToaster()
    {
        // Tracking does not start here. It waits for the turn-on clip's Action01 event to call
        // ToasterAnimationCompleted.
        toasterAnimation.clip = toasterTurnOn;
        toasterAnimation.Play();
    }

    public void ToasterAnimationCompleted()
    {
        hasBeenInitialized = true;
    }

    public void ShutdownToaster()
    {
        // Clearing the flag stops tracking and firing at once, while the turn-off clip plays.
        hasBeenInitialized = false;
        toasterAnimation.clip = toasterTurnOff;
        toasterAnimation.Play();
    }

    void PlaySound(){
        SingletonBehaviour<AudioManager>.Instance.PlaySFX(toastShoot, toaster.transform.position);
    }
}
