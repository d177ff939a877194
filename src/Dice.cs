using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Dice : MonoBehaviour {

	Image mRenderer;
    Animator animator;

    void Start () {

        mRenderer = GetComponent<Image>();

        animator = GetComponent<Animator>();

        // A zero-duration fade sets alpha to 0 at once, so ShowAndPlay always fades in from fully
        // transparent.
        mRenderer.DOFade(0, 0);
        mRenderer.enabled = false;

    }
	
    public void ShowAndPlay() {

        // A hide still fading out would disable the image when it ends.
        mRenderer.DOKill();

        mRenderer.enabled = true;

        mRenderer.DOFade(1, 0.5f);

        animator.SetTrigger("roll");

    }

    public void Hide() {

        // The Image is only disabled after the fade ends, otherwise it would vanish before fading
        // out.
        mRenderer.DOFade(0, 0.5f).OnComplete(()=> {

            mRenderer.enabled = false;

        });

        animator.SetTrigger("stop");

    }

}
