/*
 * Builds a customizable truck from a compact attribute packet and keeps its visuals and wheel
 * physics in step with the chosen options. ApplyAttributes checks the packet, copies suspension,
 * tire, color and part selections into private index and color fields, then runs the apply methods
 * that turn those fields into bone scales, wheel radii, wheel positions, procedural material
 * inputs and active body parts. Suspension changes run through the chain SuspensionSelect,
 * SuspensionLift and SuspensionWidth. Joint and suspension objects are switched off and turned
 * back on one or two frames later through WaitAFrame coroutines, so some results only appear after
 * later frames. Inch values from the option tables are converted with one shared factor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckMainProxy : MonoBehaviour
{
    /// <summary>
    /// Every inch figure from the option tables is multiplied by this factor before it becomes a
    /// position, width or radius. For example, a 35 tire height gives 35 * 0.0253 = 0.8855 units,
    /// and half of that, 0.44275, becomes the wheel radius.
    /// </summary>
    private const float InchesToUnits = 0.0253f;

    // temp variables for tutorial
    public int truckId;

    // multiplayer attributes
    public MultiplayerTruckAttributes multiplayerAttributes;

    // body parts container
    public GameObject bodyParts;

    // materials
    public ProceduralMaterial bodyMat;
    public ProceduralMaterial partsMat;
    public ProceduralMaterial wheelMat;

    /// <summary>
    /// Awake reads each object's renderer material and casts it to ProceduralMaterial, overwriting
    /// the three material fields above, so each object must carry a procedural material or the cast
    /// throws.
    /// </summary>
    public GameObject bodyMatObject;
    public GameObject partsMatObject;
    public GameObject wheelMatObject;

    /// <summary>
    /// Front and rear pairs are found by each entry's corner, and each entry supplies the wheel
    /// component that gets reparented, resized and positioned from its stored originalPos.
    /// </summary>
    [HideInInspector]
    public List<WheelModel> wheels = new List<WheelModel>(4);

    // current wheel option
    public WheelOptions wheelOptions;
    /// <summary>
    /// These are divisors that turn inch options into bone scale factors. For example, a 14 width
    /// gives an x scale of 14 / 7 = 2, and a 33 tire height gives 33 / 22 = 1.5.
    /// </summary>
    public float tireWdithMultiplier = 7f;
    public float tireHeightMultiplier = 22f;
    public float rimHeightMultiplier = 12f; 

    // Current colors
    private Color body;
    /// <summary>
    /// SetColors4 fills these fields and SetColors pushes them to the materials; until attributes
    /// arrive they hold the default all-zero Color.
    /// </summary>
    private Color metal;
    private Color tube;
    private Color axle;
    private Color ring;
    private Color spoke;
    private Color bolt;

    // Current Suspension option
    private int frontSuspTypeIndex;
    private int rearSuspTypeIndex;

    /// <summary>
    /// Type indices pick an entry in frontSuspensions or rearSuspensions, while lift and width
    /// indices pick from that entry's suspensionOptions tables. All start at zero, so Awake sets up
    /// the first type with its first options.
    /// </summary>
    private int frontSuspLiftIndex;
    private int rearSuspLiftIndex;

    private int frontSuspWidthIndex;
    private int rearSuspWidthIndex;

    private float frontSuspSpringAmount;
    private float rearSuspSpringAmount;

    private float frontSuspDampAmount;
    private float rearSuspDampAmount;

    /// <summary>
    /// Only the entry at the current type index stays active. An entry with exactly one suspension
    /// joint carries both front wheels directly, while any other count is handled per side through
    /// joints whose configurable joint objects are named Left and Right.
    /// </summary>
    [HideInInspector]
    public List<SuspensionModel> frontSuspensions = new List<SuspensionModel>();

    [HideInInspector]
    public List<SuspensionModel> rearSuspensions = new List<SuspensionModel>();

    //Tire varibles
    private int tireWidthIndex;
    /// <summary>
    /// Tire width, tire height and wheel size select from wheelOptions widths, heights and rims;
    /// wheelIndex and tireIndex go to the wheel material as procedural enum values.
    /// </summary>
    private int tireHeightIndex;
    private int wheelSizeIndex;
    private int wheelIndex;
    private int tireIndex;


    /// <summary>
    /// Sets up the truck with the default indices and zeroed colors, using the same steps
    /// ApplyAttributes ends with, but without the tire sizing calls.
    /// </summary>
    void Awake()
    {
        // These assignments must come first because ChangeColor, WheelSelect and TireSelect all
        // write to these material fields.
        bodyMat = (ProceduralMaterial)bodyMatObject.renderer.material;
        partsMat = (ProceduralMaterial)partsMatObject.renderer.material;
        wheelMat = (ProceduralMaterial)wheelMatObject.renderer.material;

        // SetWheels disables every wheel component before suspension selection reparents the
        // wheels; the suspension step itself runs one frame later.
        SetWheels();
        SetSuspensionOption();
        SetColors();
        SetParts();
    }

    // apply multiplayer attributes to truck
    public void ApplyAttributes(byte[] attributesByteArray, short[] attributesShortArray)
    {
        // id, 6 suspension, 5 tire and 7 rgb colour bytes
        if (attributesByteArray == null || attributesByteArray.Length < 33 || attributesShortArray == null)
            return;

        // The length check above ensures indices 1 to 32 exist before AttributesInRange reads
        // indices up to 9. Rejected packets leave the truck unchanged.
        if (!AttributesInRange(attributesByteArray))
            return;

        // Byte layout: index 0 is the id, 1 to 6 are suspension, 7 to 11 are tire, and 12 to 32
        // are seven RGB triples. Bytes past index 32 are read by the loop but not stored.
        truckId = attributesByteArray[0];

        List<int> suspensionAttributes = new List<int>();
        List<int> tireAttributes = new List<int>();
        List<Color32> colorsAttributes = new List<Color32>();
        List<string> partsList = new List<string>();
		
        for (int i = 1; i < attributesByteArray.Length; i++)
        {
            if (i >= 1 && i <= 6)
            {
                suspensionAttributes.Add(attributesByteArray[i]);
            }
            else if (i >= 7 && i <= 11)
            {
                tireAttributes.Add(attributesByteArray[i]);
            }
            else if (i >= 12 && i <= 32)
            {
                // Each color uses three consecutive bytes with alpha fixed at 255, and the manual
                // i += 2 plus the loop's i++ steps by three. Starts 12, 15, 18, 21, 24, 27 and 30
                // give seven colors, the last one reading bytes 30 to 32.
                colorsAttributes.Add(new Color32(attributesByteArray[i], attributesByteArray[i + 1], attributesByteArray[i + 2], 255));
                i += 2;
            }
        }

        // Element 0 of the short array is skipped; every later value becomes a part number string
        // that SetParts5 compares against part names.
        for (int i = 1; i < attributesShortArray.Length; i++)
        {
            partsList.Add(attributesShortArray[i].ToString());
        }

        Debug.Log(attributesByteArray.ToString());

        // The Set...N calls only store the values. The calls after them apply the values, and
        // SetParts5 has to run before SetParts, which combines whatever parts are active at that
        // point.
        SetSuspensions2(suspensionAttributes);
        SetWheels3(tireAttributes);
        SetColors4(colorsAttributes);
        SetParts5(partsList);

        // Tire width comes before the height and size calls, and it repositions wheels using the
        // suspension indices that were just stored. Then SetSuspensionOption reparents and
        // repositions the wheels again one frame later.
        SetWheels();
        TireWidth();
        TireHeight();
        WheelSize();
        WheelSelect();
        TireSelect();
        SetSuspensionOption();
        SetColors();
        SetParts();
		Debug.Log("Here");
    }

    /// <summary>
    /// Checks the type indices (bytes 3 and 6) first, because the width and lift checks need the
    /// chosen suspension's own tables. The tire width, height and rim bytes are checked against
    /// wheelOptions; bytes 10 and 11 are not checked.
    /// </summary>
    private bool AttributesInRange(byte[] a)
    {
        if (!InRange(a[3], frontSuspensions) || !InRange(a[6], rearSuspensions))
            return false;

        SuspensionModel front = frontSuspensions[a[3]];
        SuspensionModel rear = rearSuspensions[a[6]];

        return InRange(a[1], front.suspensionOptions.widths) && InRange(a[2], front.suspensionOptions.lifts)
            && InRange(a[4], rear.suspensionOptions.widths) && InRange(a[5], rear.suspensionOptions.lifts)
            && InRange(a[7], wheelOptions.widths) && InRange(a[8], wheelOptions.heights) && InRange(a[9], wheelOptions.rims);
    }

    /// <summary>
    /// A null collection counts as out of range, so a missing table rejects the whole packet
    /// instead of throwing later.
    /// </summary>
    private static bool InRange(int index, ICollection items)
    {
        return items != null && index >= 0 && index < items.Count;
    }

    #region Tutorial interface handle
    public void SetTruck1()
    {
    }

    #endregion

    #region Suspension Interface Handler

    /// <summary>
    /// Per side the order is width, lift, then type, matching bytes 1 to 3 for the front and 4 to 6
    /// for the rear. The list needs at least six entries.
    /// </summary>
    public void SetSuspensions2(List<int> list)
    {
        frontSuspWidthIndex = list[0];
        frontSuspLiftIndex = list[1];
        frontSuspTypeIndex = list[2];
            

        rearSuspWidthIndex = list[3];
        rearSuspLiftIndex = list[4];
        rearSuspTypeIndex = list[5];
    }
    #endregion

    #region Tire Interface Handler

    /// <summary>
    /// The order is width, height, wheel size, then tire before wheel, matching bytes 7 to 11. The
    /// list needs at least five entries.
    /// </summary>
    public void SetWheels3(List<int> list)
    {
        tireWidthIndex = list[0];
        tireHeightIndex = list[1];
        wheelSizeIndex = list[2];
        tireIndex = list[3];
        wheelIndex = list[4];
    }

    #endregion

    #region Colors Interface Handler

    /// <summary>
    /// The seven colors go in the order body, metal, tube, axle, ring, spoke, bolt, the same order
    /// SetColors sends them to materials.
    /// </summary>
    public void SetColors4(List<Color32> list)
    {
        body = list[0];
        metal = list[1];
        tube = list[2];
        axle = list[3];
        ring = list[4];
        spoke = list[5];
        bolt = list[6];
    }
    #endregion

    #region Parts Interface Handler

    /// <summary>
    /// Individual parts are enabled first so they can be toggled separately. Each child of
    /// bodyParts is switched off and then switched back on only if its number matches one of the
    /// requested strings.
    /// </summary>
    public void SetParts5(List<string> parts)
    {
        // enable individual parts first
        bodyParts.GetComponent<CombineMeshes>().EnableIndividualParts();
        // activate chosen parts
        foreach (Transform part in bodyParts.transform)
        {
            part.gameObject.SetActive(false);
            for (int i=0; i<parts.Count; i++){
                // Takes the first digit run within the name's first five characters and
                // round-trips it through int, which drops leading zeros. For example, "P012_"
                // gives "012", then 12, then "12", matching part "12". A name shorter than five
                // characters or with no digits there throws.
                if(int.Parse(System.Text.RegularExpressions.Regex.Match(part.name.Substring(0,5), @"\d+").Value).ToString() == parts[i]){
                    part.gameObject.SetActive(true);
                    break;
                }
            }
        }
    }

    #endregion

    #region Public Interface

    /// <summary>
    /// The first four colors go to body or parts material properties and the last three go to the
    /// wheel material.
    /// </summary>
    public void SetColors()
    {
        ChangeColor(Managers.ColorType.Color_1, body);
        ChangeColor(Managers.ColorType.Metals, metal);
        ChangeColor(Managers.ColorType.Tubes, tube);
        ChangeColor(Managers.ColorType.Links_and_axles, axle);

        ChangeColor(Managers.ColorType.Ring_Color, ring);
        ChangeColor(Managers.ColorType.Spoke_Color, spoke);
        ChangeColor(Managers.ColorType.Bolt_Color, bolt);
    }

    /// <summary>
    /// Picks the material that owns the color type and sets the property named exactly like the
    /// enum value. Any type not listed keeps the initial bodyMat choice.
    /// </summary>
    public ProceduralMaterial ChangeColor(Managers.ColorType type, Color toColor)
    {
        ProceduralMaterial changedColorMat = bodyMat;
        switch (type)
        {
            case Managers.ColorType.Color_1:
                 changedColorMat = bodyMat;
                break;
            case Managers.ColorType.Color_2:
            case Managers.ColorType.Color_Glass:
            case Managers.ColorType.Color_Mud_Dry:
                 changedColorMat = bodyMat;
                break;
            case Managers.ColorType.Metals:
                 changedColorMat = partsMat;
                break;
            case Managers.ColorType.Tubes:
                 changedColorMat = partsMat;
                break;
            case Managers.ColorType.Links_and_axles:
                 changedColorMat = partsMat;
                break;
            case Managers.ColorType.Ring_Color:
                 changedColorMat = wheelMat;
                break;
            case Managers.ColorType.Spoke_Color:
                 changedColorMat = wheelMat;
                break;
            case Managers.ColorType.Bolt_Color:
                 changedColorMat = wheelMat;
                break;
            case Managers.ColorType.Tread_Color:
            case Managers.ColorType.Tire_Color:
            case Managers.ColorType.Tire_Ovrlay:
                 changedColorMat = wheelMat;
                break;
        }

        if (changedColorMat != null)
        {
            // Caching is turned off before the color is set, and RebuildTextures regenerates the
            // textures so the new color shows up.
            changedColorMat.cacheSize = ProceduralCacheSize.None;
            changedColorMat.SetProceduralColor(type.ToString(), toColor);
            changedColorMat.RebuildTextures();
        }
        return changedColorMat;
    }

    /// <summary>
    /// Merges whichever children are active at this point into one mesh, so call it after
    /// SetParts5.
    /// </summary>
    public void SetParts()
    {
        // finally combine all parts into single mesh
        bodyParts.GetComponent<CombineMeshes>().Combine();
    }
    #endregion

    #region Suspension Interface 

    public void SetSuspensionOption()
    {
        // Deferring by a frame lets earlier activations and reparenting settle. The front side is
        // always handled before the rear.
        StartCoroutine(WaitAFrame(() =>
        {
            SuspensionSelect(FrontOrRear.Front);
            SuspensionSelect(FrontOrRear.Rear);
        }));
    }


    /// <summary>
    /// The option is a struct built field by field, so callers get a snapshot of the indices at the
    /// time of the call rather than live values.
    /// </summary>
    public CurrentSuspensionOption GetSuspensionOption()
    {
        CurrentSuspensionOption option;

        option.frontSuspTypeIndex = frontSuspTypeIndex;
        option.rearSuspTypeIndex = rearSuspTypeIndex;

        option.frontLiftIndex = frontSuspLiftIndex;
        option.rearLiftIndex = rearSuspLiftIndex;

        option.frontWidthIndex = frontSuspWidthIndex;
        option.rearWidthIndex = rearSuspWidthIndex;

        return option;
    }

    /// <summary>
    /// Pushes each wheel outward by half the tire width plus the suspension width offset,
    /// reactivates joints after a frame, and scales the axle to the measured track width. When
    /// startYPos is given, the suspension or joint height is restored to it after the deferred
    /// reactivation.
    /// </summary>
    public void SuspensionWidth(FrontOrRear side, float? startYPos = null)
    {
        if (side == FrontOrRear.Front)
        {
            float trackWidth = 0f;

            Transform leftWheelTransform = null;
            Transform rightWheelTransform = null;

            foreach (var wheel in wheels)
            {
                if (wheel.corner == Corner.FrontLeft || wheel.corner == Corner.FrontRight)
                {
                    if (wheel.corner == Corner.FrontLeft)
                        leftWheelTransform = wheel.transform;
                    else if (wheel.corner == Corner.FrontRight)
                        rightWheelTransform = wheel.transform;


                    // Example for a single-joint type: originalPos.x = -0.8, tire width 12.5 and
                    // suspension width 2 give -0.8 - 0.158125 - 0.0506 = -1.008725. Mathf.Sign
                    // keeps the offset pointing away from center on either side.
                    if (frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count == 1)
                    {
                        wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + (Mathf.Sign(wheel.originalPos.x) * (wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2)) + (Mathf.Sign(wheel.originalPos.x) * (frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits)), 0, 0);

                        // This lambda runs inside the loop, so it is queued once for each front
                        // wheel found; every run activates the same joints.
                        StartCoroutine(WaitAFrame(() =>
                            {
                                foreach (var temp in frontSuspensions[frontSuspTypeIndex].suspensionJoints)
                                {
                                    temp.configurableJoint.gameObject.SetActive(true);
                                }

                                frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(true);

                                // Restoring the height captured by SuspensionLift undoes any drift
                                // from the joint simulation during the inactive frame.
                                if(startYPos != null)
                                    frontSuspensions[frontSuspTypeIndex].transform.localPosition = new Vector3(frontSuspensions[frontSuspTypeIndex].transform.localPosition.x, (float)startYPos, frontSuspensions[frontSuspTypeIndex].transform.localPosition.z);
                            }));
                    }
                    else
                    {
                        

                        // For independent types, each side's joint moves outward from its stored
                        // pos by the suspension width: Left subtracts from x and Right adds. The
                        // joint is disabled so the move does not fight the simulation.
                        foreach (var temp in frontSuspensions[frontSuspTypeIndex].suspensionJoints)
                        {
                            if (temp.configurableJoint.name.Equals("Left") && wheel.corner == Corner.FrontLeft)
                            {
                                temp.configurableJoint.gameObject.SetActive(false);
                                temp.transform.localPosition = new Vector3(temp.pos.x - (frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits), temp.pos.y, temp.pos.z);
                            }
                            else if (temp.configurableJoint.name.Equals("Right") && wheel.corner == Corner.FrontRight)
                            {
                                temp.configurableJoint.gameObject.SetActive(false);
                                temp.transform.localPosition = new Vector3(temp.pos.x + (frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits), temp.pos.y, temp.pos.z);
                            }
                        }

                        StartCoroutine(WaitAFrame(() =>
                            {
                                foreach (var temp in frontSuspensions[frontSuspTypeIndex].suspensionJoints)
                                {
                                    temp.configurableJoint.gameObject.SetActive(true);
                                    
                                    // The nested wait means joint heights are reset two frames
                                    // after the call, one frame after the joints are reactivated.
                                    StartCoroutine(WaitAFrame(() =>
                                        {
                                            if(startYPos != null)
                                                temp.configurableJoint.transform.localPosition = new Vector3(temp.configurableJoint.transform.localPosition.x, (float)startYPos, temp.configurableJoint.transform.localPosition.z);
                                        }));
                                }

                                frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(true);
                            }));
                    }
                }
            }

            // The track width is measured right away, before any deferred step runs. If no right
            // wheel is found it stays 0 and the axle's x scale becomes 0; a right wheel without a
            // left one throws.
            if (rightWheelTransform)
                trackWidth = Vector3.Distance(leftWheelTransform.position, rightWheelTransform.position);

            if (frontSuspensions[frontSuspTypeIndex].axle != null)
            {
                // The axle x scale is widthRatio * trackWidth * axleMultiplier. For example, 0.5 *
                // 1.6 * 1.2 gives 0.96, while y and z are reset to 1.
                frontSuspensions[frontSuspTypeIndex].axle.localScale = new Vector3(frontSuspensions[frontSuspTypeIndex].widthRatio * trackWidth * frontSuspensions[frontSuspTypeIndex].axleMultiplier, 1, 1);
            }
        }
        else
        {
            float trackWidth = 0f;

            Transform leftWheelTransform = null;
            Transform rightWheelTransform = null;

            foreach (var wheel in wheels)
            {
                if (wheel.corner == Corner.RearLeft || wheel.corner == Corner.RearRight)
                {
                    if (wheel.corner == Corner.RearLeft)
                        leftWheelTransform = wheel.transform;
                    else if (wheel.corner == Corner.RearRight)
                        rightWheelTransform = wheel.transform;

                    // The rear always uses the single-piece formula, with no per-side joint
                    // branch.
                    wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + (Mathf.Sign(wheel.originalPos.x) * (wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2)) + (Mathf.Sign(wheel.originalPos.x) * (rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths[rearSuspWidthIndex] * InchesToUnits)), 0, 0);
                }
            }

            StartCoroutine(WaitAFrame(() =>
                {
                    foreach (var temp in rearSuspensions[rearSuspTypeIndex].suspensionJoints)
                    {
                        temp.configurableJoint.gameObject.SetActive(true);
                    }

                    rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(true);

                    // As on the front, the height reset is two frames away: one to reactivate, one
                    // more to reposition.
                    StartCoroutine(WaitAFrame(() =>
                        {
                            if(startYPos != null)
                                rearSuspensions[rearSuspTypeIndex].transform.localPosition = new Vector3(rearSuspensions[rearSuspTypeIndex].transform.localPosition.x, (float)startYPos, rearSuspensions[rearSuspTypeIndex].transform.localPosition.z);
                        }));
                }));


            if (rightWheelTransform)
                trackWidth = Vector3.Distance(leftWheelTransform.position, rightWheelTransform.position);

            if (rearSuspensions[rearSuspTypeIndex].axle != null)
            {
                rearSuspensions[rearSuspTypeIndex].axle.localScale = new Vector3(rearSuspensions[rearSuspTypeIndex].widthRatio * trackWidth * rearSuspensions[rearSuspTypeIndex].axleMultiplier, 1, 1);
            }
        }
    }

    /// <summary>
    /// Lowers the chosen suspension's local y by the lift amount from its stored originalPos, moves
    /// the base model bone to match, then hands the earlier joint height to SuspensionWidth.
    /// </summary>
    public void SuspensionLift(FrontOrRear side)
    {
        if (side == FrontOrRear.Front)
        {
            // The first joint's height is read before anything moves, so SuspensionWidth can
            // restore it after reactivation; this needs at least one joint.
            float tempYPos = frontSuspensions[frontSuspTypeIndex].suspensionJoints[0].transform.localPosition.y;

            // For example, a lift of 4 subtracts 4 * 0.0253 = 0.1012 from originalPos.y.
            float fronty = frontSuspensions[frontSuspTypeIndex].originalPos.y - (frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts[frontSuspLiftIndex] * InchesToUnits);
            // The suspension stays inactive until SuspensionWidth's deferred step switches it back
            // on.
            frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(false);
            frontSuspensions[frontSuspTypeIndex].transform.localPosition = new Vector3(frontSuspensions[frontSuspTypeIndex].originalPos.x,fronty, frontSuspensions[frontSuspTypeIndex].originalPos.z);


            // suspension model lift
            frontSuspensions[frontSuspTypeIndex].transform.localRotation = Quaternion.identity;

            if (frontSuspensions[frontSuspTypeIndex].suspensionBaseModelBone != null)
            {
               // The bone's y is its lifted original y, scaled by suspensionBaseModelAdsjustment
               // and then offset by suspensionBaseModelAddition.
               fronty = frontSuspensions[frontSuspTypeIndex].originalsuspensionBaseModelBonePos.y - (frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts[frontSuspLiftIndex] * InchesToUnits);
               frontSuspensions[frontSuspTypeIndex].suspensionBaseModelBone.localPosition = new Vector3(frontSuspensions[frontSuspTypeIndex].originalsuspensionBaseModelBonePos.x, fronty * frontSuspensions[frontSuspTypeIndex].suspensionBaseModelAdsjustment + frontSuspensions[frontSuspTypeIndex].suspensionBaseModelAddition, frontSuspensions[frontSuspTypeIndex].originalsuspensionBaseModelBonePos.z);  
            }

            SuspensionWidth(FrontOrRear.Front, tempYPos);


        }
        else
        { 
            float tempYPos = rearSuspensions[rearSuspTypeIndex].suspensionJoints[0].transform.localPosition.y;

            float rearY = rearSuspensions[rearSuspTypeIndex].originalPos.y - (rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts[rearSuspLiftIndex] * InchesToUnits);
            rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(false);
            rearSuspensions[rearSuspTypeIndex].transform.localPosition = new Vector3(rearSuspensions[rearSuspTypeIndex].originalPos.x, rearY, rearSuspensions[rearSuspTypeIndex].originalPos.z);

            // suspension model lift
            rearSuspensions[rearSuspTypeIndex].transform.localRotation = Quaternion.identity;

            if (rearSuspensions[rearSuspTypeIndex].suspensionBaseModelBone != null)
            {
               rearY = rearSuspensions[rearSuspTypeIndex].originalsuspensionBaseModelBonePos.y - (rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts[rearSuspLiftIndex] * InchesToUnits);
               rearSuspensions[rearSuspTypeIndex].suspensionBaseModelBone.localPosition = new Vector3(rearSuspensions[rearSuspTypeIndex].originalsuspensionBaseModelBonePos.x, rearY * rearSuspensions[rearSuspTypeIndex].suspensionBaseModelAdsjustment + rearSuspensions[rearSuspTypeIndex].suspensionBaseModelAddition, rearSuspensions[rearSuspTypeIndex].originalsuspensionBaseModelBonePos.z);  
            }
            SuspensionWidth(FrontOrRear.Rear,tempYPos);
        }        
    }

    /// <summary>
    /// Yielding 0 makes Unity resume the coroutine on the next frame, so the action runs one frame
    /// after StartCoroutine. Nested calls add one frame each.
    /// </summary>
    IEnumerator WaitAFrame(System.Action method)
    {
        yield return 0;

        method();
    }

    /// <summary>
    /// Reparents the side's wheels to the selected suspension, resets the selected type's joints
    /// and hides every other type. It then calls SuspensionLift, which in turn calls
    /// SuspensionWidth.
    /// </summary>
    public void SuspensionSelect(FrontOrRear side)
    {
        if (side == FrontOrRear.Front)
        {
            // setting wheels to suspension
            foreach (var wheel in wheels)
            {
                // This count check is made for every wheel, but only front-corner wheels are moved
                // in either branch.
                if(frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count == 1)
                {
                    if (wheel.corner == Corner.FrontLeft || wheel.corner == Corner.FrontRight)
                    {
                        
                        // Zeroing local y and z and resetting rotation puts each wheel on the
                        // suspension's axis; only x, which SuspensionWidth sets, is kept.
                        wheel.wheel.transform.parent = frontSuspensions[frontSuspTypeIndex].transform;
                        wheel.wheel.transform.localPosition = new Vector3(wheel.wheel.transform.localPosition.x, 0, 0);
                        wheel.wheel.transform.localRotation = Quaternion.identity;
                        wheel.wheel.body = frontSuspensions[frontSuspTypeIndex].rigidbody;
                    }
                }
                else
                {
                    foreach (var temp in frontSuspensions[frontSuspTypeIndex].suspensionJoints)
                    {
                        // Each independent front wheel is parented to its side's ifs object and
                        // recorded as that object's wheel, and it takes its physics body from the
                        // joint instead of the suspension.
                        if (temp.configurableJoint.name.Equals("Left") && wheel.corner == Corner.FrontLeft)
                        {
                            wheel.wheel.transform.parent = temp.ifs.transform;
                            temp.ifs.wheel = wheel.wheel.transform;
                            // Example: ifs.position.y = 1, |originalPos.y| = 0.9 and tire width
                            // 12.5 (half 0.158125) give 0.9 on the Left. The Right formula adds
                            // the half width instead, giving 1.21625.
                            wheel.wheel.transform.localPosition = new Vector3(temp.ifs.position.x, temp.ifs.position.y * wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2 + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) - wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2, temp.ifs.position.z);
                            wheel.wheel.transform.localRotation = Quaternion.Euler(0, 0, 90);
                            wheel.wheel.body = temp.configurableJoint.rigidbody;
                        }
                        else if (temp.configurableJoint.name.Equals("Right") && wheel.corner == Corner.FrontRight)
                        {
                            wheel.wheel.transform.parent = temp.ifs.transform;
                            temp.ifs.wheel = wheel.wheel.transform;
                            wheel.wheel.transform.localPosition = new Vector3(temp.ifs.position.x, temp.ifs.position.y * wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2 + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) + wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2, temp.ifs.position.z);
                            wheel.wheel.transform.localRotation = Quaternion.Euler(0, 0, 90);
                            wheel.wheel.body = temp.configurableJoint.rigidbody;
                        }
                    }
                }

                
            }

            // setting type of suspension
            for (int i = 0; i < frontSuspensions.Count; i++)
            {
                // Only the selected type is rebuilt; all others are hidden in the else branch
                // below.
                if (i == frontSuspTypeIndex)
                {
                    frontSuspensions[frontSuspTypeIndex].model.SetActive(true);

                    // reseting to default values

                    foreach (var joint in frontSuspensions[frontSuspTypeIndex].suspensionJoints)
                    {
                        // Joints go back to their stored rest rotation and position before
                        // reactivation, so a previous lift or width does not build up.
                        joint.configurableJoint.transform.localRotation = joint.rot;
                        joint.configurableJoint.transform.localPosition = joint.pos;

                        // Every joint and then the suspension is disabled now and re-enabled on
                        // the next frame, which makes the physics pick up the new pose.
                        joint.configurableJoint.gameObject.SetActive(false);
                        StartCoroutine(WaitAFrame(()=> {
                            joint.configurableJoint.gameObject.SetActive(true);
                        }));
                    }

                    frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(false);
                    StartCoroutine(WaitAFrame(()=> {
                        frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(true);
                    }));

                    // Runs immediately, so the lift reads joint heights that were just reset,
                    // before the deferred reactivation happens.
                    SuspensionLift(FrontOrRear.Front);
                }
                else
                {
                    frontSuspensions[i].model.SetActive(false);
                    frontSuspensions[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // setting wheels to suspension
            foreach (var wheel in wheels)
            {
                // Rear wheels always attach to the suspension transform and rigidbody, whatever
                // the joint count.
                if (wheel.corner == Corner.RearLeft || wheel.corner == Corner.RearRight)
                {
                    wheel.wheel.transform.parent = rearSuspensions[rearSuspTypeIndex].transform;
                    wheel.wheel.transform.localPosition = new Vector3(wheel.wheel.transform.localPosition.x, 0, 0);
                    wheel.wheel.transform.localRotation = Quaternion.identity;
                    wheel.wheel.body = rearSuspensions[rearSuspTypeIndex].rigidbody;
                }
            }

            // setting type of suspension
            for (int i = 0; i < rearSuspensions.Count; i++)
            {
                if (i == rearSuspTypeIndex)
                {
                    rearSuspensions[rearSuspTypeIndex].model.SetActive(true);

                    foreach (var joint in rearSuspensions[rearSuspTypeIndex].suspensionJoints)
                    {
                        joint.configurableJoint.transform.localRotation = joint.rot;
                        joint.configurableJoint.transform.localPosition = joint.pos;

                        joint.configurableJoint.gameObject.SetActive(false);
                        StartCoroutine(WaitAFrame(()=> {
                            joint.configurableJoint.gameObject.SetActive(true);
                        }));
                    }

                    rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(false);
                    StartCoroutine(WaitAFrame(()=> {
                        rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(true);
                    }));

                    SuspensionLift(FrontOrRear.Rear);
                }
                else
                {
                    rearSuspensions[i].model.SetActive(false);
                    rearSuspensions[i].gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion

    #region Tire Interface
    /// <summary>
    /// Only disables the wheel components; other calls resize and reposition the wheels.
    /// </summary>
    public void SetWheels()
    {
        foreach (var wheel in wheels)
        {
            wheel.wheel.enabled = false;
        }
    }

    /// <summary>
    /// As with GetSuspensionOption, this returns a struct snapshot of the current indices.
    /// </summary>
    public CurrentWheelOption GetWheelOption()
    {
        CurrentWheelOption option;

        option.widthIndex = tireWidthIndex;
        option.heightIndex = tireHeightIndex;
        option.wheelSizeIndex = wheelSizeIndex;
        option.wheelIndex = wheelIndex;
        option.tireIndex = tireIndex;

        return option;
    }

    /// <summary>
    /// Scales the wheel and tire bones to the width, sets the physics width, repositions each wheel
    /// the same way SuspensionWidth does, then runs SuspensionWidth for both sides without a start
    /// height.
    /// </summary>
    public void TireWidth()
    {
        foreach (var wheel in wheels)
        {
            if (wheel.wheelBone != null)
            {
                // Only the x scale changes here; TireHeight and WheelSize set y and z, so the
                // calls do not overwrite each other.
                wheel.wheelBone.transform.localScale = new Vector3(wheelOptions.widths[tireWidthIndex] / tireWdithMultiplier, wheel.wheelBone.transform.localScale.y, wheel.wheelBone.transform.localScale.z);
            }
            if (wheel.tireBone != null)
            {
                wheel.tireBone.transform.localScale = new Vector3(wheelOptions.widths[tireWidthIndex] / tireWdithMultiplier, wheel.tireBone.transform.localScale.y, wheel.tireBone.transform.localScale.z);

            }

            wheel.wheel.width = wheelOptions.widths[tireWidthIndex] * InchesToUnits;

            // Front wheels follow the current type's single-joint or per-side formula. Wheels at
            // any other corner are only repositioned by the rear branch.
            if (wheel.corner == Corner.FrontLeft || wheel.corner == Corner.FrontRight)
            {
                // set wheels to suspension
                if (frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count == 1)
                {
                    wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + (Mathf.Sign(wheel.originalPos.x) * (wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2)) + (Mathf.Sign(wheel.originalPos.x) * (frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits)), 0, 0);
                    
                    

                }
                else
                {
                    foreach (var temp in frontSuspensions[frontSuspTypeIndex].suspensionJoints)
                    {
                        if (temp.configurableJoint.name.Equals("Left") && wheel.corner == Corner.FrontLeft)
                        {
                            wheel.wheel.transform.localPosition = new Vector3(temp.ifs.position.x, temp.ifs.position.y * wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2 + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) - wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2, temp.ifs.position.z);
                        }
                        else if (temp.configurableJoint.name.Equals("Right") && wheel.corner == Corner.FrontRight)
                        {
                            wheel.wheel.transform.localPosition = new Vector3(temp.ifs.position.x, temp.ifs.position.y * wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2 + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) + wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2, temp.ifs.position.z);
                        }
                    }
                }
                
            }
            else if (wheel.corner == Corner.RearLeft || wheel.corner == Corner.RearRight)
            {
                // set wheels to suspension
                wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + (Mathf.Sign(wheel.originalPos.x) * (wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2)) + (Mathf.Sign(wheel.originalPos.x) * (rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths[rearSuspWidthIndex] * InchesToUnits)), 0, 0);
                
            }

            
        }
        // With no startYPos, these calls reactivate joints and rescale axles but leave suspension
        // heights where they are.
        SuspensionWidth(FrontOrRear.Front);
        SuspensionWidth(FrontOrRear.Rear);


        
    }

    /// <summary>
    /// Scales tire bone y and z to height divided by tireHeightMultiplier and sets the physics
    /// radius to half the converted height.
    /// </summary>
    public void TireHeight()
    {
        foreach (var wheel in wheels)
        {
            if (wheel.tireBone != null)
            {
                wheel.tireBone.transform.localScale = new Vector3(wheel.tireBone.transform.localScale.x, wheelOptions.heights[tireHeightIndex] / tireHeightMultiplier, wheelOptions.heights[tireHeightIndex] / tireHeightMultiplier);
            }
            wheel.wheel.radius = wheelOptions.heights[tireHeightIndex] * InchesToUnits / 2;
            // Both this method and WheelSize recompute the collider radius, so it is right after
            // either one runs. Example: a 33 tire and 17 rim give radii 0.41745 and 0.21505, so
            // (0.41745 + 0.21505) / 2.5 = 0.253.
            wheel.wheel.sphereCollider.radius = (wheel.wheel.rimRadius + wheel.wheel.radius) / 2.5f;
        }
    }

    /// <summary>
    /// Scales rim bone y and z by rims / rimHeightMultiplier (18 / 12 = 1.5) and sets rimRadius to
    /// half the converted rim size.
    /// </summary>
    public void WheelSize()
    {
        foreach (var wheel in wheels)
        {
            if (wheel.wheelBone != null)
            {
                wheel.wheelBone.transform.localScale = new Vector3(wheel.wheelBone.transform.localScale.x, wheelOptions.rims[wheelSizeIndex] / rimHeightMultiplier, wheelOptions.rims[wheelSizeIndex] / rimHeightMultiplier);
            }
            wheel.wheel.rimRadius = wheelOptions.rims[wheelSizeIndex] * InchesToUnits / 2;
            wheel.wheel.sphereCollider.radius = (wheel.wheel.rimRadius + wheel.wheel.radius) / 2.5f;
        }
    }
	
    /// <summary>
    /// The enum property named after Managers.EnumType.Wheels is set to wheelIndex. Textures are
    /// rebuilt, then caching is switched off and the cache cleared.
    /// </summary>
    public void WheelSelect()
    {
        wheelMat.SetProceduralEnum(Managers.EnumType.Wheels.ToString(), wheelIndex);
        wheelMat.RebuildTextures();
		wheelMat.cacheSize = ProceduralCacheSize.None;
        wheelMat.ClearCache();
    }

    /// <summary>
    /// Same steps as WheelSelect, but the Tires enum property is set to tireIndex on the same wheel
    /// material.
    /// </summary>
    public void TireSelect()
    {
        wheelMat.SetProceduralEnum(Managers.EnumType.Tires.ToString(), tireIndex);
        wheelMat.RebuildTextures();
		wheelMat.cacheSize = ProceduralCacheSize.None;
        wheelMat.ClearCache();
    }
    #endregion
}
