/*
 * Shows a damage value as up to four digit sprites that float over a target object on the GUI
 * camera. SetDamage must run before the first Update, because Update reads the target and both
 * cameras that SetDamage stores. OnFinished removes the whole object.
 */
using UnityEngine;

public class DamageNumber : MonoBehaviour {
    public UISprite sprite1;
    public UISprite sprite10;
    public UISprite sprite100;
    public UISprite sprite1000;

    private Camera worldCam;
    private Camera guiCam;
    private GameObject target;

    /// <summary>
    /// All four digits start hidden, so SetDamage only has to turn on the places it uses.
    /// </summary>
    void Awake() {
        sprite1.enabled = false;
        sprite10.enabled = false;
        sprite100.enabled = false;
        sprite1000.enabled = false;
    }

    void Update() {
        Vector3 syncPoint = target.transform.position;
        // The target's world point goes to a viewport point through the world camera, then back to
        // a world point of the GUI camera, so the number follows the target on screen.
        Vector3 viewPoint = guiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(syncPoint));
        viewPoint.z = 0;
        transform.position = viewPoint;
        // The offset is added to a position rebuilt from the target every frame, so it never
        // builds up.
        transform.localPosition = new Vector3(transform.localPosition.x + 20, transform.localPosition.y + 600, transform.localPosition.z);
    }

    public void OnFinished() {
        Destroy(gameObject);
    }

    public void SetDamage(int team, int damage, Camera worldCam, Camera guiCam, GameObject target) {
        this.worldCam = worldCam;
        this.guiCam = guiCam;
        this.target = target;

        string spriteName = "Blue_number_";

        // Team 0 gets the blue set and any other team gets the red set.
        if (team != 0) {
            spriteName = "Red_Number_";
        }

        // Each place block shows its digit and sets every lower place to 0. A skipped lower block
        // therefore leaves that 0 showing, so 1005 gives 1, 0, 0, 5. Higher places stay hidden, so
        // 42 shows only 4 and 2.
        if (damage >= 1000) {
            sprite1000.enabled = true;
            int digit = damage / 1000;
            sprite1000.spriteName = spriteName + digit;
            damage -= digit * 1000;

            sprite100.enabled = true;
            sprite100.spriteName = spriteName + 0;

            sprite10.enabled = true;
            sprite10.spriteName = spriteName + 0;

            sprite1.enabled = true;
            sprite1.spriteName = spriteName + 0;
        }

        if (damage >= 100) {
            sprite100.enabled = true;
            int digit = damage / 100;
            sprite100.spriteName = spriteName + digit;
            damage -= digit * 100;

            // As under the thousands digit, the tens start at 0, so 105 shows 1, 0, 5.
            sprite10.enabled = true;
            sprite10.spriteName = spriteName + 0;
        }

        if (damage >= 10) {
            sprite10.enabled = true;
            int digit = damage / 10;
            sprite10.spriteName = spriteName + digit;
            damage -= digit * 10;
        }

        if (damage >= 1) {
            sprite1.enabled = true;
            int digit = damage / 1;
            sprite1.spriteName = spriteName + digit;
            damage -= digit * 1;
        } else {
            sprite1.enabled = true;
            sprite1.spriteName = spriteName + 0;
        }
    }
}
