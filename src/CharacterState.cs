// How a walking unit moves: the astronaut sets Walking or Running when it sets off, the car walk.
public enum CharacterState { Walking, Running, walk }
