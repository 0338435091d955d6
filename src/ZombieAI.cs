/*
 * Steers one zombie along Seeker paths toward the object tagged Player and runs its timed
 * behaviour: animation choice, idle detection, a speed boost when far and out of sight, attacks,
 * climbing and death. Awake caches components plus the Player and Room objects; SetupZombie must
 * run before the animation, attack and damage code, because it activates the body model that
 * `animator.animator` points at. Start launches the coroutines and, through OnEnable, the repath
 * loop that feeds OnPathComplete, whose path CalculateVelocity follows each physics step. The
 * coroutines and AddDamage coordinate through the shared `state`, `canMove` and `canSearch`
 * fields: attacks and hits clear `canMove`, and the end of an attack or Idle sets it again. A
 * killing hit updates the room counters, then either spawns a ragdoll or plays a dissolve before
 * destroying the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// RequireComponent makes Unity add a Seeker, which Awake caches and through which every path
/// request goes.
/// </summary>
[AddComponentMenu("Pathfinding/AI/AIPath (generic)")]
[RequireComponent(typeof(Seeker))]
public class ZombieAI : MonoBehaviour
{
    /// <summary>
    /// Selects the movement speed and clip set in SetupZombie and the branch taken in
    /// SetAnimations; crawlers use the single crawling clip and get no random clip index.
    /// </summary>
    public ZombieType type;


    public enum ZombieType { walker, runner, crawler }; //типы зомби

    /// <summary>
    /// Chooses which child model in `zombie` is activated and which ragdoll prefab index is used on
    /// death.
    /// </summary>
    public BodyType bodyType; //тип модели 
    public enum BodyType { simple, woman, heavy };

    /// <summary>
    /// Several coroutines write this: CheckIfMoving only switches between going and idling from
    /// none, idling, going or climbing, so attacking and hit persist until AttackStart or Idle
    /// reset them.
    /// </summary>
    public State state; // состояние
    public enum State { attacking, idling, going, climbing, none, hit}; 


    public Transform target; //таргет 
    [System.Serializable]
    public class Speeds
    {
        /// <summary>
        /// Used as a Slerp fraction per step after multiplying by Time.deltaTime, e.g. 5 × 0.02 s
        /// moves 0.1 of the remaining angle.
        /// </summary>
        public float turningSpeed = 5; //скорость поворота
        public float walkingSpeed = 1;
        public float runningSpeed = 2;
        public float crawlingSpeed = 1;
        /// <summary>
        /// Scales the velocity from CalculateVelocity into the force Move applies to the Rigidbody.
        /// </summary>
        public float rigidbodyPower = 2;
    }
    public Speeds zombieSpeed;

    [System.Serializable]
    public class Animations
    {
        public GameObject animator; //аниматор (пустой гейм обж с компонентом animation)
        /// <summary>
        /// Clip playback speed is movement speed times this factor, e.g. walkingSpeed 1 × 1.1 =
        /// 1.1.
        /// </summary>
        public float walkingAnimationSpeedKof = 1.1f;
        public float runningAnimationSpeedKof = 1.1f;

        public AnimationClip[] walking; //аниматор ходьбы
        public AnimationClip[] running; //аниматор бега
        public AnimationClip crawling; //aниматор ползания
        public AnimationClip[] attacking; //аниматор атаки
        public AnimationClip headshot; //аниматор хэдшота
        public AnimationClip[] idle; //аниматор ожидания
        public AnimationClip crawlingAttack; //aниматор атаки ползком
        public AnimationClip[] standingUp; //аниматор вставания
        public AnimationClip[] hit; 
        public AnimationClip[] die;


        /// <summary>
        /// goAnim indexes `walking` or `running` depending on type, idleAnim indexes `idle`; both
        /// are drawn once in SetupZombie.
        /// </summary>
        public int goAnim, idleAnim; //рандомное число для выбора аниматора

    }
    /// <summary>
    /// `animator.animator` is the active model GameObject, which SetupZombie assigns; the clip
    /// calls elsewhere dereference it.
    /// </summary>
    public Animations animator;

    [System.Serializable]
    public class Zombies
    {
        public GameObject woman;
        public GameObject[] simple;
        public GameObject[] heavy;
    }
    public Zombies zombie;


    [System.Serializable]
    public class Climb
    {
        /// <summary>
        /// justClimbed blocks a new ClimbOverWall until 3 s after a climb ends; climbing is true
        /// only during the dissolve transition.
        /// </summary>
        public bool justClimbed;
        public bool climbing;
        /// <summary>
        /// Assigned by ZombieMaterial.SetTextureEnable; ClimbCoroutine and Die animate its slice
        /// values.
        /// </summary>
        public Material mat; //материал дисового зомби
        public ZombieMaterial matControler;
        public GameObject shadow;

        public Vector3 to; // куда передвинуться
    }
    public Climb climb;

    [System.Serializable]
    public class Health
    {
        /// <summary>
        /// ragdollId indexes `ragdolls` and is set by SetupZombie from the chosen model; matId
        /// comes from ZombieMaterial and is passed to the ragdoll skin.
        /// </summary>
        public int ragdollId;
        public int matId;

        public GameObject[] ragdolls;//Рагдум
        public int hp = 100; // здоровья
        public bool isDead; // мертв
        public int bounty;

        public ZombieWeaponShop shop;
        /// <summary>
        /// Threshold for the zombie's private roll: a ragdoll spawns when the roll exceeds it, so
        /// 0.7 gives roughly a 30% chance.
        /// </summary>
        public float chanceOfRagdoll;
    }
    public Health health;

    [System.Serializable]
    public class AttackClass
    {
        public Attack damageZone; // коллайдер для атаки
        public float damage = 20; // сила атаки
        /// <summary>
        /// When true, AttackStart attacks regardless of dstToTarget.
        /// </summary>
        public bool attacking; // атакует
        public GameObject enemy; // игрок
        public bool canAttack = true;// можно атаковать
        /// <summary>
        /// Fetched from the target on the first attack and cached.
        /// </summary>
        public SinglePlayerDamage playerHealth;
    }
    public AttackClass attack;

    public bool isMoving; // двигается
    protected Seeker seeker; // сикар для рассчета маршрутов
    protected Transform tr; //трансформ
    protected Path path; // маршрут
    protected CharacterController controller; //контроллер
    protected NavmeshController navController;
    protected Rigidbody rigid; //ригибоди для ходьбы
    /// <summary>
    /// Count of consecutive 0.2 s checks without movement before InstantDeath, e.g. 50 gives about
    /// 10 s.
    /// </summary>
    public int timeOut;
    /// <summary>
    /// Drawn once in Start from [0, 1] and compared with health.chanceOfRagdoll on death.
    /// </summary>
    private float chanceOfRagdoll ;



    /// <summary>
    /// Seconds between path requests; lastRepath starts far in the past so the first TrySearchPath
    /// requests at once.
    /// </summary>
    public float repathRate = 0.5F; // задержка между поиском маршрутом 
    protected float lastRepath = -9999; // последний маршрут
    /// <summary>
    /// False while a request is pending; OnPathComplete sets it again, so only one request is
    /// outstanding at a time.
    /// </summary>
    protected bool canSearchAgain = true; //можно ли повторно рассчитывать маршрут?
    /// <summary>
    /// Index in path.vectorPath of the waypoint being approached; CalculateVelocity keeps it at
    /// least 1 so a previous waypoint exists.
    /// </summary>
    protected int currentWaypointIndex = 0;
    public float pickNextWaypointDist = 2;
    public float forwardLook = 1;
    public float endReachedDistance = 0.2F;
    public bool closestOnPathCheck = true;
    protected float lastFoundWaypointTime = -9999;
    protected Vector3 lastFoundWaypointPosition;
    /// <summary>
    /// Floor on the facing factor, so a zombie facing away still moves at 5% of its speed.
    /// </summary>
    protected float minMoveScale = 0.05f;
    /// <summary>
    /// Gameplay gate, cleared by attacks, death or a missing target, separate from the
    /// request-pending flag canSearchAgain.
    /// </summary>
    private bool canSearch = true; //можно ли рассчитывать маршрут
    bool canMove = true; // может ли двигаться
    public bool TargetReached
    {
        get
        {
            return targetReached;
        }
    }
    protected bool targetReached = false;
    Vector3 lastPos;
    /// <summary>
    /// SetupZombie sets this from type, and CanSee swaps it between 20 and startSpeed;
    /// CalculateVelocity declares a local of the same name.
    /// </summary>
    private float speed = 3f;
    protected Vector3 targetPoint;
    protected Vector3 targetDirection;
    float startSpeed;
    /// <summary>
    /// Minimum change in x or z per 0.2 s check that counts as moving.
    /// </summary>
    float posChange = 0.1f;
    /// <summary>
    /// Written every 0.5 s by CanSee and read by AttackStart; it stays 0 until the first update.
    /// </summary>
    float dstToTarget;
    int time =0;
    /// <summary>
    /// Lets OnEnable skip subscribing on the first activation, which Unity runs before Start.
    /// </summary>
    bool startHasRun = false;
    ZombieRoomController room;
    
    /// <summary>
    /// Кэширует переменные/компоненты
    /// </summary>
    virtual protected void Awake()
    {
        seeker = GetComponent<Seeker>();
        tr = transform;
        navController = GetComponent<NavmeshController>();
        rigid = GetComponent<Rigidbody>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        // Both tagged objects must exist when the zombie wakes, since the lookups are dereferenced
        // directly.
        room = GameObject.FindGameObjectWithTag("Room").GetComponent<ZombieRoomController>();
    }

    /// <summary>
    /// откладывает маршрут, начинает проверку движения, подключает анимацию
    /// </summary>
    virtual protected void Start()
    {
        chanceOfRagdoll = Random.value;
        startHasRun = true;
        //Если мы спавнили зомби то Start вызывается после OnEnable потому без костыля ниже не работает.
        StartCoroutine(CheckIfMoving());
        StartCoroutine(AttackStart());
        StartCoroutine(SetAnimations());
        // At first activation startHasRun was still false inside OnEnable, so this call is what
        // first subscribes OnPathComplete and starts the repath loop.
        OnEnable();
    }
    /// <summary>
    /// начинает поиск таргета, присваивает последню позицию зомби
    /// </summary>
    protected virtual void OnEnable()
    {
        // Resetting lastRepath makes the first TrySearchPath after re-enabling request a path
        // immediately.
        lastRepath = -9999;
        canSearchAgain = true;
        lastFoundWaypointPosition = GetFeetPosition();
        if (startHasRun)
        {
            // Subscribed on each enable and removed in OnDisable, so re-enabling does not stack
            // handlers.
            seeker.pathCallback += OnPathComplete;
            StartCoroutine(RepeatTrySearchPath());
        }
    }


    /// <summary>
    /// присваивает зомби анимации, задает начальную скорость
    /// </summary>
    public void SetupZombie()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;

        if (bodyType == BodyType.simple)
        {
            // Integer Random.Range excludes the upper bound, giving 0 to Length - 1.
            int whichZombie = Random.Range(0, zombie.simple.Length);
            print(whichZombie);
            zombie.simple[whichZombie].SetActive(true);
            animator.animator = zombie.simple[whichZombie];

            // Simple model 0 pairs with ragdoll prefab 3 and the others with 0, so the `ragdolls`
            // order must match the models.
            if (whichZombie == 0) health.ragdollId = 3; else health.ragdollId = 0;
        }
        else if(bodyType == BodyType.woman)
        {
            zombie.woman.SetActive(true);
            animator.animator = zombie.woman;
            health.ragdollId = 1;
        }
        else if(bodyType == BodyType.heavy)
        {
            int whichZombie = Random.Range(0, zombie.heavy.Length);
            zombie.heavy[whichZombie].SetActive(true);
            animator.animator = zombie.heavy[whichZombie];
            // Heavy model 0 pairs with ragdoll 4 and the others with 2.
            if (whichZombie == 0) health.ragdollId = 4; else health.ragdollId = 2;
        }


        if (type == ZombieType.crawler)
        {
            speed = zombieSpeed.crawlingSpeed;
        }
        else if(type == ZombieType.walker)
        {
            speed = zombieSpeed.walkingSpeed;
            animator.goAnim = Random.Range(0, animator.walking.Length);
            animator.animator.animation[animator.walking[animator.goAnim].name].speed = speed * animator.walkingAnimationSpeedKof;
        }
        else if (type == ZombieType.runner)
        {
            speed = zombieSpeed.runningSpeed;
            animator.goAnim = Random.Range(0, animator.running.Length);
            animator.animator.animation[animator.running[animator.goAnim].name].speed = speed * animator.runningAnimationSpeedKof;

        }
        

        animator.idleAnim = Random.Range(0, animator.idle.Length);

        // Base speed that CanSee restores when the boost no longer applies.
        startSpeed = speed;
        // Started here rather than in Start, so the distance tracking and speed boost only run
        // once SetupZombie has been called.
        StartCoroutine(CanSee());
    }

    /// <summary>
    /// убирает отложенный запрос, удаляет ссылку на запрос пулла.
    /// </summary>
    public void OnDisable()
    {
        // A pending request is ended by marking it as errored, and the held path's claim is
        // released.
        if (seeker != null && !seeker.IsDone()) seeker.GetCurrentPath().Error();
        if (path != null) path.Release(this);
        path = null;
        seeker.pathCallback -= OnPathComplete;
    }

    /// <summary>
    /// Корутина, пытающаяся вычислить маршрут через заданные промежутки времени.
    /// </summary>
    protected IEnumerator RepeatTrySearchPath()
    {
        while (true)
        {
            float v = TrySearchPath();
            // The delay comes from TrySearchPath, so the loop wakes just when the next request is
            // allowed.
            yield return new WaitForSeconds(v);
        }
    }

    /// <summary>
    /// Пытается автоматически вычислить маршрут, учитывая ограничения по скорости.
    /// Он также проверяет, чтобы вычислить новое значение, действительно ли объект достиг цели или это осталось симуляцией.
    /// </summary>
    public float TrySearchPath()
    {
        // A request needs the rate limit passed, no request pending, searching allowed, and a
        // target.
        if (Time.time - lastRepath >= repathRate && canSearchAgain && canSearch && target != null)
        {
            //Включает в себя уже остальные проверки
            SearchPath();
            return repathRate;
        }
        else
        {
            // Добавить небольшую задержку
            float v = repathRate - (Time.time - lastRepath);
            // Example: repathRate 0.5 and the last request 0.2 s ago gives a 0.3 s wait; negative
            // waits become 0.
            return v < 0 ? 0 : v;
        }
    }


    ///<summary>Посылает метод для получения нового маршрута.</summary>
    public virtual void SearchPath()
    {
        if (target == null) throw new System.InvalidOperationException("Target is null");
        lastRepath = Time.time;
        var targetPosition = target.position;

        canSearchAgain = false;
        // The result arrives asynchronously through seeker.pathCallback in OnPathComplete.
        seeker.StartPath(GetFeetPosition(), targetPosition);
    }

    /// <summary>
    /// CalculateVelocity calls this once per path, guarded by targetReached.
    /// </summary>
    public virtual void OnTargetReached()
    {
        print("No Path!");
    }

    /// <summary>
    /// выбирает узлы, которые AI будет перемещаться сквозь.
    /// </summary>
    public virtual void OnPathComplete(Path _p)
    {
        ABPath p = _p as ABPath;

        if (p == null) throw new System.Exception("This function only handles ABPaths, do not use special path types");

        // Set before the error check, so a failed request still allows the next one.
        canSearchAgain = true;

        //Если p != _p, то, скорее всего, произошла ошибка, что вполне вероятно.
        p.Claim(this);
        if (p.error)
        {
            p.Release(this);
            return;
        }

        //Прекращает процесс прежде, чем использовать это
        if (path != null) path.Release(this);
        path = p;

        //стартовые параметры
        currentWaypointIndex = 0;
        targetReached = false;
        if (closestOnPathCheck)
        {
            //lastFoundWaypointTime метод используется для определения того, что waypoint (lastFoundWaypointPosition) был найден раньше, чем 0.3 секунд назад.
            //Если так, то, скорее всего, он правильный, что позволит имитировать больше сносок
            Vector3 currentPosition = Time.time - lastFoundWaypointTime < 0.3f ? lastFoundWaypointPosition : p.originalStartPoint;
            Vector3 start = GetFeetPosition();
            Vector3 dir = start - currentPosition;
            float magn = dir.magnitude;

            dir /= magn;
            int steps = (int)(magn / pickNextWaypointDist);

            for (int i = 0; i <= steps; i++)
            {
                CalculateVelocity(currentPosition);
                currentPosition += dir;
            }
        }
    }


    /// <summary>Позиция ног ток объекта.</summary>
    public virtual Vector3 GetFeetPosition()
    {
        return tr.position;
    }

    /// <summary>
    /// обработает некоторые параметры каждый физ.кадр
    /// </summary>
    public void FixedUpdate()
    {

        // Pressing K kills the zombie.
        if (Input.GetKeyDown(KeyCode.K)) InstantDeath(); //отладка на убийство
        if (!health.isDead)
        {
            // Move is skipped only when the zombie is climbing, has a target and is attacking, all
            // at once.
            if (!climb.climbing || target == null || state != State.attacking)
            {
                Move();
            }
            if (target == null) 
            {
                canMove = false;
                canSearch = false;
            }
            // While attacking, the zombie turns toward the player even though Move no longer
            // steers it.
            if(state == State.attacking && target !=null)
            {
                Vector3 dir = (target.position - tr.position).normalized;
                Quaternion lookRot = Quaternion.LookRotation(dir);

                transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * zombieSpeed.turningSpeed);
            }
            
        }
    }
    /// <summary>
    /// меняет анимациии в зависимости от состояния
    /// </summary>
    IEnumerator SetAnimations()
    {

        while (true)
        {
            // Runs every 0.11 s; the attacking, hit and climbing states are left alone so clips
            // started by AttackStart or AddDamage are not overridden.
            yield return new WaitForSeconds(0.11f);
            if (!climb.climbing || target == null || state != State.attacking)
            {
                if (state == State.none || state == State.idling || state == State.going)
                {
                    if (state == State.idling)
                    {
                        if (type == ZombieType.crawler)
                        {
                            // Crawlers have no idle clip and play the crawling clip when still.
                            animator.animator.GetComponent<Animation>().CrossFade(animator.crawling.name, 0.4f);
                        }
                        else
                        {
                            animator.animator.GetComponent<Animation>().CrossFade(animator.idle[animator.idleAnim].name, 0.4f);

                        }
                    }
                    else if (state == State.going)
                    {
                        if (type == ZombieType.runner)
                        {
                            // Playback follows the real Rigidbody speed, e.g. 2 units/s × 1.1 =
                            // 2.2.
                            animator.animator.animation[animator.running[animator.goAnim].name].speed = rigid.velocity.magnitude * animator.runningAnimationSpeedKof;
                            animator.animator.GetComponent<Animation>().CrossFade(animator.running[animator.goAnim].name, 0.4f);
                        }
                        else if (type == ZombieType.walker)
                        {
                            animator.animator.animation[animator.walking[animator.goAnim].name].speed = rigid.velocity.magnitude * animator.walkingAnimationSpeedKof;
                            animator.animator.GetComponent<Animation>().CrossFade(animator.walking[animator.goAnim].name, 0.4f);
                        }
                        else if (type == ZombieType.crawler)
                        {
                            animator.animator.GetComponent<Animation>().CrossFade(animator.crawling.name, 0.4f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// проверяет, двигается ли
    /// </summary>
    IEnumerator CheckIfMoving()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            // In attacking and hit, lastPos is not updated, so the first check afterwards compares
            // against the position from before.
            if (state == State.none || state == State.idling || state == State.going || state == State.climbing)
            {
                // Only horizontal change counts; falling or climbing in y alone reads as idle.
                if (Mathf.Abs(tr.position.x - lastPos.x) > posChange || Mathf.Abs(tr.position.z - lastPos.z) > posChange)
                {
                    isMoving = true;
                    state = State.going;
                    time = 0;
                }

                else
                {
                    isMoving = false;
                    state = State.idling;
                    time++;
                    // The idle counter resets on any movement, so only continuous stillness
                    // triggers the kill.
                    if (time > timeOut)
                    {
                        InstantDeath();
                    }
                }
                lastPos = tr.position;
            }
        }
    }

    /// <summary>
    /// проверяет, область видимости, нет ли препятствий до таргета
    /// </summary>
    IEnumerator CanSee()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (target != null)
            {
                dstToTarget = Vector3.Distance(tr.position, target.position);
                // The boost to 20 applies only when a collider lies on the line to the target and
                // the target is over 40 units away.
                if (Physics.Linecast(tr.position, target.position) && dstToTarget > 40)
                {
                    speed = 20f;
                }
                else speed = startSpeed;
            }
        }
    }


    /// <summary>
    /// анимация появляния с лестницы 
    /// </summary>
    public void ClimbOverWall(Vector3 where)
    {
        // Ignored while justClimbed is set, so repeated triggers during or just after a climb do
        // nothing.
        if (!climb.justClimbed)
        {
            StartCoroutine(ClimbCoroutine(where));
        }
    }
    /// <summary>
    /// Each of the 101 fade steps waits at least 0.01 s and one frame, so each half lasts about a
    /// second or longer at low frame rates.
    /// </summary>
    IEnumerator ClimbCoroutine(Vector3 where)
    {
        attack.canAttack = false;
        climb.justClimbed = true;
        climb.climbing = true;
        state = State.climbing;
        climb.matControler.SetToTrans();
        climb.shadow.SetActive(false);
        yield return new WaitForEndOfFrame();

        climb.mat.SetFloat("_SliceAmountt", 1);
        for (float i = 0; i <= 100; i++)
        {
            climb.mat.SetFloat("_SliceAmount", i / 100);
            yield return new WaitForSeconds(0.01f);
        }
        // The move happens at the fully dissolved midpoint, so the jump is not visible.
        tr.position = where;
        // Back to idling so CheckIfMoving and SetAnimations resume control.
        state = State.idling;
        climb.mat.SetFloat("_SliceAmountt", 0);
        for (float i = 0; i <= 100; i++)
        {
            climb.mat.SetFloat("_SliceAmount", 1 - i / 100);
            yield return new WaitForSeconds(0.01f);
        }
        climb.shadow.SetActive(true);
        climb.matControler.SetToDiffuse();
        climb.climbing = false;
        yield return new WaitForEndOfFrame();
        attack.canAttack = true;

        yield return new WaitForSeconds(3f);
        climb.justClimbed = false;

    }

    /// <summary>
    /// двигает 
    /// </summary>
    public void Move()
    {
        if (!canMove) return;
        Vector3 vel = CalculateVelocity(GetFeetPosition());
        RotateTowards(targetDirection);
        if (navController != null)
        {
        }
        else if (rigid != null)
        {
            // A force rather than a set velocity, so speed builds up and is resisted by the
            // Rigidbody's drag and mass.
            rigid.AddForce(vel * zombieSpeed.rigidbodyPower);
        }
        else
        {
            // Without a Rigidbody, the velocity is applied per frame directly in world space.
            tr.Translate(vel * Time.deltaTime, Space.World);
        }
    }


    /// <summary>
    /// Horizontal squared distance; e.g. (0,5,0) to (3,0,4) gives 25.
    /// </summary>
    protected float XZSqrMagnitude(Vector3 a, Vector3 b)
    {
        float dx = b.x - a.x;
        float dz = b.z - a.z;
        return dx * dx + dz * dz;
    }

    /// <summary>
    /// урон
    /// </summary>
    public void AddDamage(float hitpoint, bool head)
    {
        if (!health.isDead)
        {
            // The cast truncates, so 12.9 damage removes 12 hp.
            health.hp -= (int)hitpoint;
            state = State.hit;
            // Movement stops on every hit; the scheduled Idle call restores it.
            canMove = false;
            if (!head)
            {
                animator.animator.animation.CrossFade(animator.hit[Random.RandomRange(0, animator.hit.Length)].name, 0.5f);
            }
            else
            {
                animator.animator.animation.CrossFade(animator.headshot.name, 0.5f);
                health.shop.Headshot();
                print("Headshoted!");
                room.headshots++;
            }
            // The killing hit cancels it below, so no idle clip plays over the death clip.
            Invoke("Idle", 0.5f);

            if (health.hp <= 0)
            {
                health.isDead = true;
                CancelInvoke("Idle");
                health.shop.AddMoney(health.bounty);
                // Room counters change once per zombie, because isDead blocks any later AddDamage.
                room.numberOnScene--;
                room.remainingZombies--;
                room.totalKilled++;
                canMove = false;
                canSearch = false;
                if (chanceOfRagdoll > health.chanceOfRagdoll)
                {
                    // The ragdoll copies the model's pose position and rotation and receives the
                    // zombie's texture index.
                    GameObject ragdoll = Instantiate(health.ragdolls[health.ragdollId], animator.animator.transform.position, animator.animator.transform.rotation) as GameObject;
                    ragdoll.GetComponent<MyRagdoll>().skin.SetTexture(health.matId);
                    animator.animator.SetActive(false);
                    Destroy(gameObject);
                }
                else StartCoroutine(Die());
            }
        }
    }

    /// <summary>
    /// смерть
    /// </summary>
    IEnumerator Die()
    {
        attack.canAttack = false;
        // Integer range, upper bound excluded.
        int whichAnim = Random.RandomRange(0, animator.die.Length);
        animator.animator.animation.CrossFade(animator.die[whichAnim].name, 0.1f);
        climb.shadow.SetActive(false);
        climb.matControler.SetToTrans();
        yield return new WaitForEndOfFrame();
        climb.mat.SetFloat("_SliceAmountt", 1);
        for (float i = 0; i <= 100; i++)
        {
            climb.mat.SetFloat("_SliceAmount", i / 100);
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// мгновенная смерть
    /// </summary>
    public void InstantDeath()
    {
        // Passes through the normal death path, with bounty and room counters; it does nothing if
        // the zombie is already dead.
        AddDamage(1000000f, false);
    }

    /// <summary>
    /// атака 
    /// </summary>
    IEnumerator AttackStart()
    {
        while (true)
        {
            // One attack check every 1.5 s, on top of the time an attack itself takes.
            yield return new WaitForSeconds(1.5f);
            if (attack.canAttack)
            {
                // Attacks need the static ZombieRoomController.isAlive and either the attacking
                // flag or the target within 1.5 units.
                if ((attack.attacking && ZombieRoomController.isAlive) || (dstToTarget <= 1.5f && ZombieRoomController.isAlive))
                {
                    if (attack.playerHealth == null)
                    {
                        attack.playerHealth = target.gameObject.GetComponent<SinglePlayerDamage>();
                    }
                    // Movement and path requests stop for the whole attack and are re-enabled at
                    // its end.
                    canMove = false;
                    canSearch = false;
                    state = State.attacking;
                    int whichAnim = Random.RandomRange(0, animator.attacking.Length);
                    animator.animator.animation.CrossFade(animator.attacking[whichAnim].name, 0.1f);
                    yield return new WaitForSeconds(0.2f);
                    // Damage lands 0.2 s into the clip, then the coroutine waits the clip's full
                    // length.
                    attack.playerHealth.AddDamage(attack.damage);
                    yield return new WaitForSeconds(animator.animator.animation[animator.attacking[whichAnim].name].length);
                    state = State.going;
                    canMove = true;
                    canSearch = true;
                }
            }
        }
    }
    /// <summary>
    /// Called by name through Invoke 0.5 s after a hit, ending the hit state.
    /// </summary>
    void Idle()
    {
        state = State.idling;
        canMove = true;
    }



    protected Vector3 CalculateVelocity(Vector3 currentPosition)
    {
        // Without a usable path, the zombie gets zero velocity and stays put.
        if (path == null || path.vectorPath == null || path.vectorPath.Count == 0) return Vector3.zero;

        List<Vector3> vPath = path.vectorPath;

        // A single-point path gets the current position inserted in front, which modifies the
        // path's own list, so a segment exists.
        if (vPath.Count == 1) vPath.Insert(0, currentPosition);

        if (currentWaypointIndex >= vPath.Count) { currentWaypointIndex = vPath.Count - 1; }
        // Together with the line above, this keeps the index within [1, Count - 1].
        if (currentWaypointIndex <= 1) currentWaypointIndex = 1;

        // Moves on while the current waypoint is within pickNextWaypointDist horizontally, but
        // never past the last one.
        while (true)
        {
            if (currentWaypointIndex < vPath.Count - 1)
            {
                float dist = XZSqrMagnitude(vPath[currentWaypointIndex], currentPosition);
                if (dist < pickNextWaypointDist * pickNextWaypointDist)
                {
                    lastFoundWaypointPosition = currentPosition;
                    lastFoundWaypointTime = Time.time;
                    currentWaypointIndex++;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }

        Vector3 dir = vPath[currentWaypointIndex] - vPath[currentWaypointIndex - 1];
        Vector3 targetPoint = CalculateTargetPoint(currentPosition, vPath[currentWaypointIndex - 1], vPath[currentWaypointIndex]);
        dir = targetPoint - currentPosition;
        // Flattened so height differences neither slow the zombie nor count toward the end
        // distance.
        dir.y = 0;
        float targetDist = dir.magnitude;

        this.targetDirection = dir;
        this.targetPoint = targetPoint;

        // The end is reached only on the final segment and within endReachedDistance of the
        // look-ahead point.
        if (currentWaypointIndex == vPath.Count - 1 && targetDist <= endReachedDistance)
        {
            if (!targetReached) { targetReached = true; OnTargetReached(); }
            return Vector3.zero;
        }

        Vector3 forward = tr.forward;

        float dot = Vector3.Dot(dir.normalized, forward);
        // Facing the point gives dot 1 and full speed; sideways or backwards gives the 0.05 floor.
        float speed = this.speed * Mathf.Max(dot, minMoveScale);

        if (Time.deltaTime > 0)
        {
            // Caps one step at half the remaining distance, e.g. 0.4 units at dt 0.02 allows at
            // most 10.
            speed = Mathf.Clamp(speed, 0, targetDist / (Time.deltaTime * 2));
        }

        // The result points along the zombie's facing, not toward the point; RotateTowards turns
        // it over time.
        return forward * speed;
    }

    protected virtual void RotateTowards(Vector3 dir)
    {
        if (dir == Vector3.zero) return;

        Quaternion rot = tr.rotation;
        Quaternion toTarget = Quaternion.LookRotation(dir);
        rot = Quaternion.Slerp(rot, toTarget, zombieSpeed.turningSpeed * Time.deltaTime);
        Vector3 euler = rot.eulerAngles;
        // Only yaw is kept, so the body never tilts toward waypoints above or below.
        euler.z = 0;
        euler.x = 0;
        rot = Quaternion.Euler(euler);

        tr.rotation = rot;
    }

    protected Vector3 CalculateTargetPoint(Vector3 p, Vector3 a, Vector3 b)
    {
        a.y = p.y;
        b.y = p.y;

        float magn = (a - b).magnitude;
        if (magn == 0) return a;

        // The nearest-point factor along a→b is clamped to the segment; the result then moves
        // ahead by forwardLook minus the distance off the line.
        float closest = AstarMath.Clamp01(AstarMath.NearestPointFactor(a, b, p));
        Vector3 point = (b - a) * closest + a;
        float distance = (point - p).magnitude;

        float lookAhead = Mathf.Clamp(forwardLook - distance, 0.0f, forwardLook);

        // Example: a=(0,0,0), b=(10,0,0), p=(3,0,0.5), forwardLook 1 gives closest 0.3, lookAhead
        // 0.5, offset 0.35, point (3.5,0,0).
        float offset = lookAhead / magn;
        offset = Mathf.Clamp(offset + closest, 0.0f, 1f);
        return (b - a) * offset + a;
    }
}
