/*
 * Binds the generic mouse event component to the Card type.
 */
using EduUtils.Events;

public class CardMouseEvnet : GenericMouseEvent<Card>
{
}
