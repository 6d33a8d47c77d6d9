using UnityEngine;
using GGDefine;

public class TargetString : MonoBehaviour {
    public UILabel label;

    /// <summary>
    /// 메세지 따라갈 타겟 Transform. ShowOnTransform함수의 인자로 입력.
    /// </summary>
    protected Transform trackedTransform;

    /// <summary>
    /// label을 emphasize(강조한다)하는 코드.
    /// </summary>
    public void Emphasize() {
        // Start at double size in x and y and tween back to normal over 0.2 seconds, giving a
        // short pop.
        label.cachedTransform.localScale = new Vector3(2, 2, 1);
        TweenScale.Begin(label.cachedGameObject, 0.2f, Vector3.one);
    }

    /// <summary>
    /// 메세지함 활성화. label 텍스트 변경, emphasize. transform을 tracking.
    /// </summary>
    /// <param name="text">라벨에 출력할 텍스트.</param>
    /// <param name="tracked">이 위치를 따라다닌다.</param>
    /// <param name="emphasize">emphasize를 수행하는가.</param>
    public void ShowOnTransform(string text, Transform tracked, bool emphasize = true) {
        trackedTransform = tracked;
        gameObject.SetActive(true);
        label.text = text;
        // Reset scale first so a pop interrupted by an earlier call does not leave the label
        // enlarged.
        label.cachedTransform.localScale = Vector3.one;

        if (emphasize) Emphasize();
    }

    /// <summary>
    /// 메세지함 활성화. label 텍스트 변경, emphasize.
    /// </summary>
    /// <param name="text">라벨에 출력할 텍스트.</param>
    /// <param name="position">이 위치로 메세지를 옮긴다. 입력된 position의 z는 무시됨.</param>
    /// <param name="emphasize">emphasize를 수행하는가.</param>
    public void ShowOnPosition(string text, Vector3 position, bool emphasize = true) {
        // Keep this object's own z so the label stays on its UI depth plane; only x and y come
        // from the caller.
        position.z = transform.position.z;
        transform.position = position;
        trackedTransform = null;

        label.text = text;
        label.cachedTransform.localScale = Vector3.one;
        gameObject.SetActive(true);

        if (emphasize) Emphasize();
    }

    /// <summary>
    /// 메세지함 숨기기. tracking 중지.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
        // Clearing the target stops Update from moving the hidden label and drops the reference to
        // the object.
        trackedTransform = null;
    }

    void Update() {
        if (trackedTransform == null) return;
        // The current position is passed in, presumably to keep this label's own depth; the
        // tracked object's world position is on the main camera and must be mapped into UI camera
        // space every frame.
        transform.position = Vector3Ex.MainCameraWorldToUICameraWorld(trackedTransform.position, transform.position);
    }
}
