/*
 * Each frame, stretches a two-point LineRenderer between the start and end transforms and turns
 * each end to face the other. It also scrolls the material's texture along the beam.
 */
using UnityEngine;

public class LazerController : MonoBehaviour {

    public Transform LazerStart;
    public Transform LazerEnd;
    public LineRenderer LazerLine;

    public float beamEndOffset = 1f;
    public float textureScrollSpeed = 8f;
    public float textureLengthScale = 3f;


    void Start()
    {
        UpdateLine();
    }

    void Update()
    {
        UpdateLine();
    }

    private void UpdateLine()
    {
        Vector3 lazerStartPos = LazerStart.transform.position;
        Vector3 lazerEndpos = LazerEnd.transform.position;

        LazerLine.positionCount = 2;
        LazerLine.SetPosition(0, lazerStartPos);
        LazerLine.SetPosition(1, lazerEndpos);

        LazerStart.transform.LookAt(LazerEnd.transform.position);
        LazerEnd.transform.LookAt(LazerStart.transform.position);

        float distance = Vector3.Distance(lazerStartPos, lazerEndpos);
        // The texture repeats once per textureLengthScale units, so its pattern keeps its size
        // whatever the length. A 9-unit beam with scale 3 shows 3 repeats.
        LazerLine.sharedMaterial.mainTextureScale = new Vector2(distance / textureLengthScale, 1);
        // The offset changes the shared material, so every renderer using that material scrolls
        // too. It moves by deltaTime × textureScrollSpeed, which is 8 units a second by default.
        LazerLine.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);

    }

}
