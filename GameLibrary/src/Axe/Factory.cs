namespace GameLibrary.Axe
{
    /// <summary>
    /// This interface provides a simple mechanism for storing a factory of objects.
    /// </summary>
    /// 
    /// <example>
    /// 
    /// <code>
    /// 
    /// Factory&lt;Particle&gt; pfactory;
    /// 
    ///    . . . 
    /// 
    /// public Particle Create()
    /// {
    ///     return pFactory();
    /// }
    /// 
    /// </code>
    ///     
    /// </example>
    public delegate T Factory<T>();
}
