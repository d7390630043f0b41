// How a walking unit moves: the astronaut's task loops set Running when it sets off, the car walk.
public enum CharacterState { Walking, Running, walk }
