/*
 * An Interactable that decides where it lands when it is released. It first checks colliders in a
 * circle around itself. A collider with the target tag swaps dresses with that character. A
 * placing area listed in arrayOfAreasToCollideWith takes the object into a free point, or onto the
 * area itself when the area has no points. A Ground collider only updates sorting. If nothing
 * there places the object, a downward raycast tries the same areas and then ground, and GoToGround
 * drops the object to the nearest Ground-tagged object.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Whenever a dress swap changes the folded sprite, the box collider is resized, so its size follows
/// the new sprite.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class ClothAttacherObjects : Interactable {

    [Header("For Clothes")]
    public Sprite[] arrayOfFoldedTextures;
    /// <summary>
    /// Index into arrayOfFoldedTextures, exchanged with the character's currentDressNumber on every
    /// swap, so both must use the same dress numbering.
    /// </summary>
    public int currentIndexHolding;
    [Space(5)]
    public string targetObjectTag;
    private SpriteRenderer mySpriteRenderer;

    /// <summary>
    /// InteractedWith reads the cached renderer, so it must not run before this Start.
    /// </summary>
    void Start() {
        base.Start();
        mySpriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    public override void InteractedWith() {
        // The radius is a quarter of the sprite width: a sprite 2 units wide checks a circle of
        // radius 0.5 around its pivot. Colliders are tried in the returned order, and the first
        // one that places the object ends the method.
        Collider2D[] otherObjects = Physics2D.OverlapCircleAll(this.transform.position, (mySpriteRenderer.bounds.size.x) / 4f);

        for(int i = 0; i < otherObjects.Length; i++) {
            if(otherObjects[i].CompareTag(targetObjectTag)) {
                CharacterManager character = otherObjects[i].GetComponent<CharacterManager>();
                // Three-way swap: the character takes the held dress, and this item takes the
                // character's previous dress and shows its folded sprite.
                int tempHolder = character.currentDressNumber;
                character.currentDressNumber = currentIndexHolding;
                currentIndexHolding = tempHolder;
                character.ChangeMyDressTo(character.currentDressNumber);
                mySpriteRenderer.sprite = arrayOfFoldedTextures[currentIndexHolding];

                //-- Re-Do the Collider work
                // The required BoxCollider2D can't be destroyed, so it takes the new sprite's size.
                this.GetComponent<BoxCollider2D>().size = mySpriteRenderer.sprite.bounds.size;
                // After a swap, the item is dropped to the nearest ground instead of staying on
                // the character.
                GoToGround();
                return;
            }
            else if(otherObjects[i].GetComponent<PlacingObjectData>()) {
                // Only areas also listed in arrayOfAreasToCollideWith count, matched by collider
                // instance id. The index l is then passed to FindNearestAvailableChildPointInArea.
                for(int l = 0; l < this.arrayOfAreasToCollideWith.Length; l++) {
                    if(otherObjects[i].GetInstanceID() == this.arrayOfAreasToCollideWith[l].GetInstanceID()) {
                        Debug.Log("Object is dragged inside an area");
                        PlacingObjectData tempData = otherObjects[i].GetComponent<PlacingObjectData>();
                        if(tempData.arrayOfPoints.Length != 0) {
                            //2. Find Child points
                            int childIndex = this.FindNearestAvailableChildPointInArea(l);
                            // A result of -1 means the area has no free point, and the search
                            // moves on to the next area or collider.
                            if(childIndex != -1) {
                                //1. Play the SOund
                                this.PlayARandomPlaceOrItemSound(tempData.arrayOfObjectPlacedSounds, tempData.isLoopType, tempData.myAudioSource);

                                //3. Parent child to the respective array
                                Transform myNewParent = tempData.arrayOfPoints[childIndex];
                                this.transform.parent = myNewParent;
                                this.transform.localScale = this.originalScale;
                                this.ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace);

                                //4. Move this object in Tween and set its position to it
                                this.transform.DOMove(myNewParent.position, 0.25f);

                                //5. Reset item, if needed
                                if(tempData.isTouchedObjectReset) {
                                    // The item first snaps into the point, then shrinks to zero,
                                    // is unparented, and regrows at its original position.
                                    this.transform.DOScale(0f, 0.25f).OnComplete(() => {
                                        this.transform.parent = null;
                                        this.transform.position = this.originalPosition;
                                        this.transform.DOScale(this.originalScale, 1f);
                                    });
                                }

                                //6 : Play the Animation of object. In Keypad and all
                                if(tempData.clipToPlay != null) {
                                    // The clip plays on the root's Animator here, but on this
                                    // object's own Animator in the raycast path.
                                    this.transform.root.GetComponent<Animator>().Play(tempData.clipToPlay.name);
                                }
                                return;
                            }
                        }
                        else {
                            // An area with no points takes the object as a direct child without
                            // moving it.
                            this.transform.parent = tempData.transform;
                            this.transform.localScale = this.originalScale;
                            this.ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace);
                            return;
                        }
                    }
                }
            }
            else if(otherObjects[i].CompareTag("Ground")) {
                this.ChangeMySortingOrderAccordingToWorld();
                return;
            }
        }

        //-- Now a Raycast for finding nearest ground
        RaycastHit2D[] hits = Physics2D.RaycastAll(this.transform.position, Vector3.down * 3f);
        // This runs only when no overlap placed the object. RaycastAll uses the vector only as a
        // direction, so the ray has no length limit, and hits are sorted nearest first.
        for(int i = 0; i < hits.Length; i++) {
            if(hits[i].collider.GetComponent<PlacingObjectData>()) {
                for(int l = 0; l < this.arrayOfAreasToCollideWith.Length; l++) {
                    if(hits[i].collider.GetInstanceID() == this.arrayOfAreasToCollideWith[l].GetInstanceID()) {
                        Debug.Log("We raycasted and get an area with points or nor..");
                        PlacingObjectData tempData = hits[i].collider.GetComponent<PlacingObjectData>();
                        if(tempData.arrayOfPoints.Length != 0) {
                            //2. Find Child points
                            int childIndex = this.FindNearestAvailableChildPointInArea(l);
                            // A full area is skipped and the next hit is tried.
                            if(childIndex == -1) continue;
                            //3. Parent child to the respective array
                            Transform myNewParent = tempData.arrayOfPoints[childIndex];
                            this.transform.parent = myNewParent;
                            this.transform.localScale = this.originalScale;
                            this.ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace);

                            //4. Move this object in Tween and set its position to it
                            this.transform.DOMove(myNewParent.position, 0.25f);

                            //5: Play the Animation
                            if(tempData.clipToPlay != null) {
                                this.GetComponent<Animator>().Play(tempData.clipToPlay.name);
                            }
                        }
                        else {
                            this.transform.parent = tempData.transform;
                            this.transform.localScale = this.originalScale;
                            this.ChangeMySortingOrderAccordingToPlace(tempData.getSortingOrderToPlace);
                            // The object keeps its x and tweens to the area's y over 0.5 seconds.
                            this.transform.DOMove(new Vector3(this.transform.position.x, hits[i].collider.transform.position.y, 0f), 0.5f);
                        }
                        return;
                    }
                }
            }
            else if(hits[i].collider.CompareTag("Ground")) {
                this.GoToGround();
                return;
            }
        }
    }

    /// <summary>
    /// Picks the Ground-tagged object closest in 3D distance, keeping the first of equal minima,
    /// and tweens only y to its height. Sorting is updated after the move completes.
    /// </summary>
    public void GoToGround() {
        GameObject[] allChildGround = GameObject.FindGameObjectsWithTag("Ground");
        float[] distanceFromGround = new float[allChildGround.Length];
        for(int i = 0; i < distanceFromGround.Length; i++) {
            distanceFromGround[i] = Vector3.Distance(this.transform.position, allChildGround[i].transform.position);
        }

        float minValue = distanceFromGround[0];
        int minValueIndex = 0;
        for(int i = 1; i < distanceFromGround.Length; i++) {
            if(minValue > distanceFromGround[i]) {
                minValue = distanceFromGround[i];
                minValueIndex = i;
            }
        }

        this.transform.DOMoveY(allChildGround[minValueIndex].transform.position.y, 0.5f).OnComplete(() => {
            this.ChangeMySortingOrderAccordingToWorld();
        });
    }
}
