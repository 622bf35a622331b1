/*
 * Turns trigger contacts of a body part into hits on its fighter. Player parts touching Head or
 * Mid call Beat, and enemy parts touching MyHead or MyMid call Damage. Head tags map to
 * Direction.Up and mid tags to Direction.Down.
 */
using UnityEngine;

public class PartCollider : MonoBehaviour
{
    public Fighter fighter;
    public BeatingPart part;
    public bool isEnemy;
    void OnTriggerEnter(Collider other)
    {
        var kind = other.tag;
        // Any other tag, or a tag paired with the wrong isEnemy side, does nothing.
        switch (kind)
        {
            case "Head":
                if (!isEnemy)
                {
                    fighter.Beat(Direction.Up, other.transform.position, part);
                }
                break;
            case "Mid":
                if (!isEnemy)
                {
                    fighter.Beat(Direction.Down, other.transform.position, part);
                }
                break;
            case "MyHead":
                if (isEnemy)
                {
                    fighter.Damage(Direction.Up, other.transform.position, part);
                }
                break;
            case "MyMid":
                if (isEnemy)
                {
                    fighter.Damage(Direction.Down, other.transform.position, part);
                }
                break;
        }
    }
}
