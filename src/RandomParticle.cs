/*
 * Spawns a copy of a random child ParticleSystem at a random point inside this RectTransform on a
 * repeating random timer, and plays a firework sound each time. Start caches the child templates,
 * including inactive ones, and draws the first wait from 0 to periodMax. Each later wait is drawn
 * from periodMin to periodMax.
 */
using UnityEngine;
using System.Collections;

public class RandomParticle : MonoBehaviour
{
    public float periodMin = 1;
    public float periodMax = 1;

    private RectTransform rectTransform;
    private ParticleSystem[] particles;
    private AudioClip fireSound;
    private AudioSource audioSource;
    // Use this for initialization
    void Start()
    {
        fireSound = Resources.Load("FireWork", typeof(AudioClip)) as AudioClip;
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.volume = 1;

        rectTransform = GetComponent<RectTransform>();
        particles = transform.GetComponentsInChildren<ParticleSystem>(true);
        StartCoroutine(generateParticle(Random.Range(0, periodMax)));
    }

    IEnumerator generateParticle(float delay)
    {
        yield return new WaitForSeconds(delay);
        generateParticle();
        // Each coroutine starts the next one before it ends, so a single chain keeps running for
        // the life of the object.
        StartCoroutine(generateParticle(Random.Range(periodMin, periodMax)));
    }

    void generateParticle()
    {
        // Needs at least one child ParticleSystem, because with none the index is 0 into an empty
        // array. The clone is parented to this transform without keeping its world position.
        ParticleSystem particle = Instantiate(particles[Random.Range(0, particles.Length)].transform, transform, false).GetComponent<ParticleSystem>();

        // Each axis is drawn on its own, so points fall anywhere inside the rect.
        Vector2 point = new Vector2(Random.Range(rectTransform.rect.min.x, rectTransform.rect.max.x), Random.Range(rectTransform.rect.min.y, rectTransform.rect.max.y));

        particle.transform.position = rectTransform.TransformPoint(point);

        particle.gameObject.SetActive(true);
        audioSource.PlayOneShot(fireSound);
        // Only the clone is destroyed, after 2 seconds, and the template children stay.
        Destroy(particle.gameObject, 2);
    }
}
