/*
 * Shows the configured tutorial notice each time an object tagged Player enters this trigger.
 */
using UnityEngine;

public class TutorialNoticeTrigger : MonoBehaviour
{
    public ETutorialNotice tutNoticeType;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {

            GameUIController.Instance.ShowTutorialNotice(tutNoticeType);

        }
    }
}
