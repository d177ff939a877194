/*
 * Fades a dice image in and triggers its roll animation, then fades it out and triggers stop; the
 * image starts transparent and disabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Dice : MonoBehaviour {

	Image image;
    Animator animator;

    void Start () {

        image = GetComponent<Image>();

        animator = GetComponent<Animator>();

        image.DOFade(0, 0);
        image.enabled = false;

    }
	
    public void ShowAndPlay() {

        // A hide still fading out would disable the image when it ends.
        image.DOKill();

        image.enabled = true;

        image.DOFade(1, 0.5f);

        animator.SetTrigger("roll");

    }

    public void Hide() {

        // The image is disabled only once the 0.5 s fade ends, so the fade-out stays visible.
        image.DOFade(0, 0.5f).OnComplete(()=> {

            image.enabled = false;

        });

        animator.SetTrigger("stop");

    }

}
