/// <summary>
/// Lets OnClickListener instances be registered for clicks and unregistered.
/// </summary>
public interface Clickable {
    void addOnClickListener(OnClickListener l);
    void removeOnClickListener(OnClickListener l);
}
