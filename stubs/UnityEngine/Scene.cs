// Stand-in for the Unity engine, not the engine: the host's side of one scene, run frame by frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Scene
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void clear(){
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.before.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        // One frame with these keys held: Start, the physics step, Update, then what was destroyed leaves.
        public static void frame(params string[] keys){
            Input.before = Input.held;
            Input.held = new HashSet<string>(keys);
            foreach(var behaviour in behaviours().Where(b => !b.started)){
                behaviour.started = true;
                behaviour.call("Start");
            }
            if(Time.timeScale > 0){
                foreach(var behaviour in behaviours()){
                    behaviour.call("FixedUpdate");
                }
                step(0.02f * Time.timeScale);
            }
            // Here deltaTime is fixed at 0.02 times timeScale, and FixedUpdate and the physics
            // step run once per frame. Unity instead measures each frame and runs zero or more
            // fixed steps in it.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach(var behaviour in behaviours()){
                behaviour.call("Update");
            }
            foreach(var gone in destroyed.ToList()){
                objects.Remove(gone);
                gone.send("OnDestroy");
            }
            destroyed.Clear();
        }

        // Taken from a copy, so objects made during the frame wait for the next one.
        static IEnumerable<MonoBehaviour> behaviours(){
            return objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        static void step(float dt){
            var colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.live).ToList();
            var floors = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach(var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)){
                body.velocity += (body.force + new Vector2(0, -9.81f) * body.gravityScale) * dt;
                body.force = new Vector2(0, 0);
                var feet = colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList();
                var bottoms = feet.Select(c => c.min.y).ToList();
                body.transform.position += (Vector3)(body.velocity * dt);
                // Moving down onto the top of a floor stops the body there.
                for(int i = 0; i < feet.Count; i++){
                    foreach(var floor in floors){
                        float top = floor.max.y;
                        // Only a downward landing onto a floor's top is resolved; unlike Unity,
                        // bodies pass through walls and through each other sideways.
                        if(bottoms[i] >= top - 0.001f && feet[i].min.y < top && feet[i].min.x < floor.max.x && floor.min.x < feet[i].max.x){
                            body.transform.position += new Vector3(0, top - feet[i].min.y, 0);
                            body.velocity = new Vector2(body.velocity.x, 0);
                        }
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for(int i = 0; i < colliders.Count; i++){
                for(int j = i + 1; j < colliders.Count; j++){
                    var pair = (colliders[i], colliders[j]);
                    if(pair.Item1.gameObject == pair.Item2.gameObject || !pair.Item1.overlaps(pair.Item2)){
                        continue;
                    }
                    now.Add(pair);
                    if(!touching.Contains(pair) && !touching.Contains((pair.Item2, pair.Item1))){
                        entered.Add(pair);
                    }
                }
            }
            touching = now;
            foreach(var (a, b) in entered){
                // Unlike Unity, trigger and collision messages here need no Rigidbody2D on either
                // object.
                if(a.isTrigger || b.isTrigger){
                    a.gameObject.send("OnTriggerEnter2D", b);
                    b.gameObject.send("OnTriggerEnter2D", a);
                }else{
                    a.gameObject.send("OnCollisionEnter2D", new Collision2D{ gameObject = b.gameObject });
                    b.gameObject.send("OnCollisionEnter2D", new Collision2D{ gameObject = a.gameObject });
                }
            }
        }
    }
}
