/*
 * Declares the enumerations shared across the program: model, view and camera modes, course, body
 * and question kinds, colours, directions, menu buttons and the long list of body-part codes.
 */
using UnityEngine;

public enum ModelType
{
    none,
    body,
    sphere
}
public enum ViewMode
{
    editor,
    bodyquiz,
    augmentedReality
}
public enum CourseType
{
    /// <summary>
    /// Starting at -1 makes none the only negative value, so Basic is 0, Advanced 1 and Personal 2.
    /// </summary>
    none = -1,
    Basic,
    Advanced,
    Personal,
}
public enum SphereColor
{   none,
    red,
    blue,
    green,
    yellow,
    orange,
    purple
}
public enum ExtremityTypes
{
    none,
    rightArm,
    leftArm,
    rightLeg,
    leftLeg,
    torso,
    head,
    fullbody
}
public enum SkeletalCodes
{
	/// <summary>
	/// Values follow position from none = 0: _SKELETAL_ is 1, bodyofsternum 2, _MUSCLES_ 43 and
	/// m_vastus_medialis 101, so inserting or reordering a member renumbers every member after it.
	/// </summary>
	none,
    /// <summary>
    /// _SKELETAL_ and _MUSCLES_ are ordinary members with their own values, so a loop over
    /// Enum.GetValues includes them alongside the part codes.
    /// </summary>
    _SKELETAL_,
    bodyofsternum,
    calcaneum,
    carpus,
    cervicalvertebrae,
    clavicle,
    coccyx,
    cranium,
    femur,
    fibula,
    humerus,
    ilium,
    ischium,
    lateralmalleolus,
    xxxxx,
    mandible,
    manubriumsterni,
    ossa_metacarpals,
    metatarsals,
    patella,
    phalanges_manus,
    phalanges_pedis,
    pubis,
    radius,
    rib,
    sacrum,
    scapula,
    shoulderblade,
    sternum,
    ossa_tarsalia,
    tibia,
    ulna,
    xiphoidprocess,
    os_coccygis,
    os_coxae,
    symphysis_pubica,
    vertebralis_lumbalis,
    vertebralis_thoracalis,
    vertebralis_cervicalis,
    arcus_costalis,
    costa_xii,
    costa_vi,
    _MUSCLES_,
    gluteus_maximus,
    gluteus_medius,
    gluteus_minimus,
    m_abdominus_obliques_externus,
    m_abdominus_obliques_internus,
    m_abdominus_transversus,
    m_adductor_brevis,
    m_adductor_longus,
    m_adductor_magnus,
    m_adductor_minimus,
    m_biceps_brachii,
    m_biceps_femoris_caput_breve,
    m_biceps_femoris_caput_longum,
    m_brachilais,
    m_brachioradialis,
    m_deltoideus_pars_acromialis,
    m_deltoideus_pars_clavicularis,
    m_deltoideus_pars_spinalis,
    m_erector_spinae,
    m_extensor,
    m_extensor_carpi_ulnaris_radialis,
    m_extensor_digitorum_longus,
    m_flexor_carpi_ulnaris_radialis,
    m_gastrocnemius_caput_laterale,
    m_gastrocnemius_caput_mediale,
    m_gracilis,
    m_iliopsoas,
    m_infraspinatus,
    m_latissimus_dorsie,
    m_levator_scapulae,
    m_palmaris_longus,
    m_pectineus,
    m_pectoralis_major,
    m_pectoralis_minor,
    m_piriformis,
    m_popliteus,
    m_quadratus_lumborum,
    m_rectus_abdominus,
    m_rectus_femoris,
    m_rhomboideus,
    m_sartorius,
    m_semimembranosus,
    m_semitendinosus,
    m_soleus,
    m_sternocleidomastoideus,
    m_subscapularis,
    m_supraspinatus,
    m_tensor_fascia_latae,
    m_teres_major,
    m_teres_minor,
    m_tibialis_anterior,
    m_trapezius_pars_ascendes,
    m_trapezius_pars_descendes,
    m_trapezius_pars_transversum,
    m_triceps_brachii,
    m_vastus_intermedius,
    m_vastus_lateralis,
    m_vastus_medialis
}
public enum BodyTypes
{
	/// <summary>
	/// With none at -1, skeleton is 0 and muscle 1; Pointer only casts a ray of nonzero length when
	/// one of these two is selected.
	/// </summary>
	none = -1,
	skeleton,
    muscle,
    cardiovascular,
    nervoussystem,
    respiratory,
}
public enum CameraMode
{
    none,
    move,
    rotate
}
public enum InteractionType
{
	/// <summary>
	/// none = -1 puts interactionA at 0 through interactionE at 4.
	/// </summary>
	none = -1,
	interactionA,
    interactionB,
    interactionC,
    interactionD,
	interactionE
}
public enum Direction
{
    none,
    left,
    right,
    down,
    up
}
public enum ChapterType
{
    none,
    red,
    green,
    blue,
    yellow
}
public enum RadialMenuBtnTypes
{
    backBtn,
    bodyPart,
    bodyType
}

public enum QuestionTypes
{
    /// <summary>
    /// none = -1 numbers the rest from 0: the instruction kinds are 0 to 2, the multiple-choice
    /// kinds 3 to 6, order 7 and the match kinds 8 to 10.
    /// </summary>
    none = -1,
    instructionText,
    instructionTextImage,
    instructionVideo,

    multipleChoiceText,
    multipleChoiceTextImage,
    multipleChoiceTwoImage,
    multipleChoiceTwoVideo,

    order,
    matchText,
    matchImage,
    matchImageText
}
public enum QuizResultType
{
	start,
    correct,
    incorrect
}
