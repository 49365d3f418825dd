using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Open and Close do nothing, so this view shows no change when opened or closed.
/// </summary>
public class MenuViewGameplayNormal : MenuView
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        
    }

    public override void Close(bool anim = true)
    {
  
    }

    public override void Open(bool anim = true)
    {

    }
}
