/*
 * A skill that shoots silk at the owning archer's rival and freezes it. On OnApplySkill it spawns
 * the silk and raycasts toward the rival's rect center, then retargets the silk at the first
 * blocker in the way. If the path reaches a character, a web is attached on arrival. The web holds
 * freeze for three seconds or until that character dies. Either way, the silk object is destroyed
 * half a second after it arrives.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpidermanSkillController : MonoBehaviour
{
    StickmanArcherCharacter _Archer;
    /// <summary>
    /// Looked up from the parents and cached; while the lookup returns null, it is tried again on
    /// the next read.
    /// </summary>
    StickmanArcherCharacter Archer
    {
        get
        {
            if(_Archer == null)
            {
                _Archer = GetComponentInParent<StickmanArcherCharacter>();
            }
            return _Archer;
        }
    }

    public SpiderSilkController SpiderSilkPrefab;
    public RectTransform SpiderWebPrefab;
    public AudioClip AudioClip;

    void Start()
    {
        Archer.archer.OnApplySkill.AddListener(ApplySkill);
    }

    public void ApplySkill()
    {
        StickmanArcherCharacter HitArcher = Archer.archer.rival;
        if(HitArcher != null && HitArcher.archer.alive)
        {

            // The silk is created with no parent, as a root object.
            SpiderSilkController SpiderSilk = Instantiate(SpiderSilkPrefab, null);

            //check collision has arrow or boom
            Vector3 start = transform.position;
            // rect.center is in the rival's local space, so TransformPoint turns it into a world
            // position.
            Vector3 end = HitArcher.transform.TransformPoint(HitArcher.rectTransform.rect.center);

            SpiderSilk.StartPosition = transform.position;
            SpiderSilk.Destination = HitArcher.transform;
            SpiderSilk.DestinationLocalPosition = HitArcher.rectTransform.rect.center;

            // Physics2D.RaycastAll returns hits nearest first, so the loop stops at the closest
            // thing that blocks.
            RaycastHit2D[] raycastAll = Physics2D.RaycastAll(start, end - start);
            bool canAttack = true;
            for(int i = 0; i < raycastAll.Length; i++)
            {
                StickmanArcherCharacter Hit = raycastAll[i].collider.GetComponentInParent<StickmanArcherCharacter>();

                // Colliders on layer 9 are passed through.
                if(raycastAll[i].collider.gameObject.layer == 9)
                    continue;

                // Skips the caster's own colliders.
                if(Archer == Hit)
                    continue;

                // The first other character hit becomes the target. The silk ends on the exact hit
                // point, stored in that collider's local space.
                if(Hit != null)
                {
                    HitArcher = Hit;

                    SpiderSilk.Destination = raycastAll[i].collider.transform;
                    SpiderSilk.DestinationLocalPosition = raycastAll[i].collider.transform.InverseTransformPoint(raycastAll[i].point);

                    break;
                }
                else if(raycastAll[i].collider.GetComponentInParent<BoomController>())
                {
                    raycastAll[i].collider.GetComponentInParent<BoomController>().OnBoomCollision(null, null);
                    continue;
                }
                else if(!Archer._OnArrowTriggerEnter(null, raycastAll[i].collider))
                {
                    canAttack = false;

                    SpiderSilk.Destination = raycastAll[i].collider.transform;
                    SpiderSilk.DestinationLocalPosition = raycastAll[i].collider.transform.InverseTransformPoint(raycastAll[i].point);

                    break;
                }
            }




            // This listener is registered before the cleanup listener, so the web and freeze are
            // applied before the silk is scheduled for destruction.
            if(canAttack)
            {

                SpiderSilk.OnFinish.AddListener(delegate
                {



                    RectTransform SpiderWeb = Instantiate(SpiderWebPrefab, HitArcher.transform, false);

                    HitArcher.freeze = true;

                    SoundController.i.AudioSource.PlayOneShot(AudioClip);

                    // The tween runs for three seconds. On each tick it checks whether the target
                    // is still alive; if not, it releases the freeze and removes the web early.
                    TweenAction tweenWeb = TweenAction.addTweenAction(SpiderWeb.gameObject, delegate (float value)
                    {
                        if(!HitArcher.archer.alive)
                        {
                            HitArcher.freeze = false;
                            Destroy(SpiderWeb.gameObject);
                            return;
                        }
                    }, new Vector2(0, 1), 3);

                    tweenWeb.onFinish = delegate
                    {
                        HitArcher.freeze = false;
                        Destroy(SpiderWeb.gameObject);
                    };

                });
            }



            SpiderSilk.OnFinish.AddListener(delegate
            {
                Destroy(SpiderSilk.gameObject, 0.5f);


            });




        }
    }
}
