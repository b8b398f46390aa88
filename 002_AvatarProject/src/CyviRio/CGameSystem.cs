namespace CyviRio
{
    /// <summary>
    /// Base of every game system. SysInitial and SysFinalize run once per game; SysEnter and SysLeave
    /// run when a state that lists the system is entered or left; SysUpdate and LateUpdate run every
    /// frame while it is active.
    /// </summary>
    public class CGameSystem
    {
        /// <summary>True between SysEnter and SysLeave.</summary>
        public bool IsActive { get; internal set; }

        public virtual void SysInitial()
        {
        }

        public virtual bool SysEnter()
        {
            return true;
        }

        public virtual void SysUpdate()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void SysLeave()
        {
        }

        public virtual void SysFinalize()
        {
        }
    }
}
