/*
 * Flies a rigidbody from keyboard and mouse input. W and S build up a stored thrust level, the
 * cursor's offset from the screen centre sets pitch and yaw, and A and D roll. Each Update first
 * raycasts from the cursor to refresh LookPosition, which a child Weapon reads for aiming. It then
 * eases velocity and angular velocity toward their targets and sends the thrust level to a
 * UIManager found on a child object.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour {

    [SerializeField]
    private float maxVelocity;
    [SerializeField]
    private float velocityLerpK;
    [SerializeField]
    private float maxAngularVelocity;
    [SerializeField]
    private float angularVelocityLerpK;

    [SerializeField]
    private LayerMask lookLayerMask;

    private Rigidbody rb;
    private UIManager ui;
    private Camera cam;

    private float thrust = 0;

    public Vector3 LookPosition { get; private set; }

    private void Awake() {
        rb = GetComponent<Rigidbody>();
        ui = GetComponentInChildren<UIManager>();
        cam = GetComponentInChildren<Camera>();
    }

    private void Update() {

        Ray ray = cam.ScreenPointToRay(Input.mousePosition);

        // LookPosition is always set: with no hit on lookLayerMask within 100 units, it falls back
        // to the point 100 units along the cursor ray.
        if (Physics.Raycast(ray, out RaycastHit hit, 100f, lookLayerMask)) {
            LookPosition = hit.point;
        } else {
            LookPosition = ray.GetPoint(100f);
        }


        ControlPosition();
        ControlRotation();

        ui.SetThrustMeter(thrust);
    }

    private void ControlPosition() {

        float tInput = Convert.ToInt32(Input.GetKey(KeyCode.W)) - Convert.ToInt32(Input.GetKey(KeyCode.S));
        // Thrust changes by one unit per second while a key is held, so W takes it from 0 to full
        // in one second; holding both keys cancels out.
        thrust += tInput * 1f * Time.deltaTime;
        thrust = Mathf.Clamp(thrust, 0f, 1f);


        // The target velocity always points along forward, so the ship moves where it faces. If
        // velocityLerpK times deltaTime reaches 1, Lerp clamps and the velocity snaps straight to
        // the target.
        rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * (thrust * maxVelocity), velocityLerpK * Time.deltaTime);
    }

    private void ControlRotation() {

        // The cursor offset is divided by a third of the screen height, so on a 1080-pixel screen
        // a cursor 360 pixels above centre gives an input of about 1.
        float vInput = (Input.mousePosition.y - (Screen.height * .5f)) / (Screen.height * .33f);
        float hInput = (Input.mousePosition.x - (Screen.width * .5f)) / (Screen.width * .33f);

        // Multiplying by the square root of the absolute value gives a signed power-1.5 curve that
        // is soft near the centre, so 0.25 becomes 0.125. Clamping to ±1 caps the rate once the
        // cursor passes a third of the screen from centre.
        Vector3 targetAngularVelocity =
            transform.forward * (Convert.ToInt32(Input.GetKey(KeyCode.A)) - Convert.ToInt32(Input.GetKey(KeyCode.D))) +
            transform.right * -Mathf.Clamp(Mathf.Sqrt(Mathf.Abs(vInput)) * vInput, -1f, 1f) +
            transform.up * Mathf.Clamp(Mathf.Sqrt(Mathf.Abs(hInput)) * hInput, -1f, 1f);

        rb.angularVelocity = Vector3.Lerp(rb.angularVelocity, targetAngularVelocity * maxAngularVelocity, angularVelocityLerpK * Time.deltaTime);
    }
}
